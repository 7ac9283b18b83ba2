/*
 * Makes an infected NPC either heal or infect the player who touches it. Start builds an id from
 * the active scene's name and the parent object's name, sets the level to NONE if
 * InfectedNpcManager already holds that id, and registers the NPC so the manager can refresh its
 * yellow circle. Touching it with a Potion in the inventory heals it and records the id, which
 * lowers the manager's count for the day. Without a Potion, a player with no mask gains viruses
 * according to the NPC's level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CharacterInfectingBehavior
{
    /// <summary>
    /// Sits beside CharacterTalkingBehavior, under the NPC whose name (with the scene's) keeps it
    /// healed across saves and scenes.
    /// </summary>
    public class InfectedNpc : MonoBehaviour
    {
        public InfectionLevels Level;
        public GameObject YellowCircle;
        public float VirusesAtHighLevel = 2;
        public float VirusesAtLowLevel = 1;

        private string _id;

        void Start()
        {
            _id = SceneManager.GetActiveScene().name + "/" + transform.parent.gameObject.name;
            if (InfectedNpcManager.Instance.IsHealed(_id))
            {
                Level = InfectionLevels.NONE;
            }
            InfectedNpcManager.Instance.Add(this);
            UpdateYellowCircle();
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            // Only the player's trigger collider counts, and a healed NPC does nothing.
            if (other.CompareTag("Player") && other.isTrigger && Level != InfectionLevels.NONE)
            {
                if (Inventory.Instance.Contains("Potion"))
                {
                    Heal();
                }
                else
                {
                    Infect(other.GetComponent<CharacterController2D>());
                }
            }
        }

        /// <summary>
        /// "It can show you the evil within": shown only while infected and with the Thermometer.
        /// </summary>
        public void UpdateYellowCircle()
        {
            YellowCircle.SetActive(Level != InfectionLevels.NONE && Inventory.Instance.Contains("Thermometer"));
        }

        void Heal()
        {
            Level = InfectionLevels.NONE;
            InfectedNpcManager.Instance.CountHealed(_id);
            UpdateYellowCircle();
            GameManager.Instance.RefreshGUI();
        }

        void Infect(CharacterController2D player)
        {
            if (!player.HasMaskOn)
            {
                // Any level but HIGH gives VirusesAtLowLevel; with the defaults, a HIGH NPC adds 2
                // viruses and a LOW one adds 1.
                var viruses = Level == InfectionLevels.HIGH ? VirusesAtHighLevel : VirusesAtLowLevel;
                player.viruses += viruses;
                PlayerState.UpdateStatVirusInfections(viruses);
                GameManager.Instance.RefreshGUI();
            }
        }
    }
}
