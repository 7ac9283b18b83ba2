/*
 * Fades a black overlay by the object's x position. While no fire is held, it also fades ground
 * sprites and dims or brightens statue sprites over their own x ranges. Each value uses
 * InverseLerp to map x to a clamped 0..1 ratio between two marks, then Lerp to turn that ratio
 * into an alpha or brightness. Once OnFireCollected runs, the darkness heads toward the fire alpha
 * and lightens toward the altar's center, and the ground and statue are set once and then left
 * alone.
 */
using UnityEngine;

public class DarkenAsIWalk : MonoBehaviour
{
    // public
    public bool Enabled             = true;
    public GameObject GroundGroup;
    public GameObject InsideStatueGroup;

    [Header("X Marks")]
    public float DarkStartsAt       = 20;
    public float DarkEndsAt         = 20;
    public float DarkStartingAlpha  = 0;
    public float DarkEndingAlpha    = 1;
    public float DarkEndAlphaOnFire = 1;

    public float AltarStartsAt      = 20;
    public float AltarEndsAt        = 20;

    public float GroundTransparencyStartsAt = 0;
    public float GroundTransparencyEndsAt   = 20;
    public float GroundStartingAlpha        = 1;
    public float GroundEndingAlpha          = 0;

    public float StatueTintStartsAt         = 0;
    public float StatueTintEndsAt           = 20;
    public Color StatueStartingTint         = new Color(.7f, .7f, .7f);
    public Color StatueEndingTint           = Color.white;

    [SerializeField]
    bool _hasFire;

    // private
    SpriteRenderer  _renderer;
    SpriteMask      _holeMask;

    /// <summary>
    /// Computed only in Awake. With AltarStartsAt 10 and AltarEndsAt 30, the half size is 10 and
    /// the center is 20.
    /// </summary>
    float _halfAltarSize;
    float _halfAltarX;

    /// <summary>
    /// Hue and saturation come only from StatueStartingTint; only brightness is blended, so the
    /// ending tint's hue is ignored.
    /// </summary>
    float _H, _S;
    float _statueStartingTintBrightness;
    float _statueEndingTintBrightness;

    private void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
        _holeMask = GetComponentInChildren<SpriteMask>();

        _halfAltarSize  = (AltarEndsAt - AltarStartsAt) / 2;
        _halfAltarX     = AltarStartsAt + _halfAltarSize;

        Color.RGBToHSV(StatueStartingTint, out _H, out _S, out _statueStartingTintBrightness);
        Color.RGBToHSV(StatueEndingTint, out _, out _, out _statueEndingTintBrightness);
    }

    private void Update()
    {	
        if(Enabled) 
        {
            var currentX = transform.position.x;
            UpdateDarkness(currentX);
            if(!_hasFire)
            {
                UpdateGroundTransparency(currentX);
                UpdateStatueTint(currentX);
            }
        }
    }

    private void UpdateStatueTint(float currentX)
    {
        var currentRatio = Mathf.InverseLerp(StatueTintStartsAt, StatueTintEndsAt, currentX);
        float tintBrightness = Mathf.Lerp(_statueStartingTintBrightness, _statueEndingTintBrightness, currentRatio);

        // Renderers are looked up every frame, but only active ones are found.
        var statueRenderers = InsideStatueGroup.GetComponentsInChildren<SpriteRenderer>();
        foreach (var statueRenderer in statueRenderers)
        {
            statueRenderer.color = Color.HSVToRGB(_H, _S, tintBrightness);
        }
    }

    private void UpdateGroundTransparency(float currentX)
    {
        var currentRatio    = Mathf.InverseLerp(GroundTransparencyStartsAt, GroundTransparencyEndsAt, currentX);
        float newAlpha      = Mathf.Lerp(GroundStartingAlpha, GroundEndingAlpha, currentRatio);
        // Inactive ground sprites are included, so they already have the faded alpha when they are
        // enabled. Sprites tagged NoBlackout keep their alpha, and only alpha is replaced.
        var listGroundGroupSpriteRenderers = GroundGroup.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var groundSpriteRenderer in listGroundGroupSpriteRenderers)
        {
            if (groundSpriteRenderer.CompareTag("NoBlackout"))
            {
                continue;
            }
            var currentR    = groundSpriteRenderer.color.r;
            var currentG    = groundSpriteRenderer.color.g;
            var currentB    = groundSpriteRenderer.color.b;
            groundSpriteRenderer.color = new Color(currentR, currentG, currentB, newAlpha);
        }
    }

    private void UpdateDarkness(float currentX)
    {
        float newAlpha;
        // Inside the altar span with fire, the distance to the center is divided by the half
        // width, and the inner quarter stays at DarkStartingAlpha. With a span of 10 to 30 and x =
        // 25: ratio 0.5, InverseLerp gives 1/3, so the alpha is a third of the way toward
        // DarkEndAlphaOnFire.
        if(_hasFire && currentX > AltarStartsAt && currentX < AltarEndsAt)
        {
            var distanceToCenterOfAltar = Mathf.Abs(currentX - _halfAltarX);
            var distanceToCenterOfAltarRatio = distanceToCenterOfAltar / _halfAltarSize;

            var optionalRatio = Mathf.InverseLerp(0.25f, 1f, distanceToCenterOfAltarRatio);

            newAlpha = Mathf.Lerp(DarkStartingAlpha, DarkEndAlphaOnFire, optionalRatio);
        }
        else
        {
            // InverseLerp returns 0 when both marks are equal, so with the default marks of 20 and
            // 20 the alpha stays at DarkStartingAlpha.
            var currentRatio = Mathf.InverseLerp(DarkStartsAt, DarkEndsAt, currentX);
            newAlpha = Mathf.Lerp(DarkStartingAlpha, _hasFire ? DarkEndAlphaOnFire : DarkEndingAlpha, currentRatio);
        }
        _renderer.color = new Color(0, 0, 0, newAlpha);
    }

    public void OnFireCollected()
    {
        _hasFire = true;
        // Uses x = -1, which with the default marks gives the starting ground alpha and starting
        // statue brightness.
        UpdateGroundTransparency(-1);
        UpdateStatueTint(-1);
        _holeMask.enabled = true;
    }
}
