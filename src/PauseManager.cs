/*
 * Runs the pause overlay in three states: Playing, with the overlay hidden and time running;
 * Paused, with time frozen and menu buttons shown; and Map, with a scrollable map image and
 * arrows. Start finds child buttons and images by object name, loads the saved map offset and ends
 * in Play. In the Map state, Update turns input axes into fixed steps of the map's anchored
 * position, bounded by limits derived from the map and screen sizes. Every Play writes the map
 * offset to PlayerPrefs, and static helpers read, clear and copy it under key prefixes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class PauseManager : MonoBehaviour
{
    public enum MoveTo
    {
        Up, Right, Down, Left
    }

    public float BaseMoveSpeed = 50f;

    private const string LastMapPositionKey = "LastMapPosition";
    private const string MainPrefsPrefix = "";
    private Button _resumeButtom;
    private Button _mapButtom;
    private Button _quitButtom;
    private Image _mapImage;
    private GameObject _arrows;
    private Button _backButtom;
    /// <summary>
    /// Only Play, Pause and ShowMap change this, and OnEscapePressed and Update branch on it.
    /// </summary>
    private PauseState _state;
    /// <summary>
    /// Mirrors the map's anchoredPosition after each move and is the value that gets saved; CanMove
    /// tests against it.
    /// </summary>
    private Vector2 _lastMapPosition;
    private Vector2 _startMapPosition;
    private float _mapWidth;
    private float _mapHeight;
    private float _screenWidth;
    private float _screenHeight;
    private Rect _mapPositionLimits;
    private GameObject _mobileInput;

    protected void Start()
    {
        // The true argument includes inactive children, so buttons hidden in the scene are still
        // found.
        foreach (var button in GetComponentsInChildren<Button>(true))
        {
            if ("ResumeButton".Equals(button.gameObject.name))
            {
                _resumeButtom = button;
            }

            if ("MapButton".Equals(button.gameObject.name))
            {
                _mapButtom = button;
            }

            if ("QuitButton".Equals(button.gameObject.name))
            {
                _quitButtom = button;
            }

            if ("BackButton".Equals(button.gameObject.name))
            {
                _backButtom = button;
            }
        }

        foreach (var image in GetComponentsInChildren<Image>(true))
        {
            if ("MapImage".Equals(image.gameObject.name))
            {
                _mapImage = image;
            }

            if (_arrows == null && image.gameObject.name.StartsWith("Arrow"))
            {
                // The grandparent of the first Image whose name starts with "Arrow" is shown and
                // hidden as the whole arrow set.
                _arrows = image.transform.parent.parent.gameObject;
            }
        }

        // The Vector3 result converts implicitly to Vector2, dropping z.
        _lastMapPosition = ReadLastMapPosition();

        _mobileInput = GameObject.FindGameObjectWithTag("GameController");
        CalculateMapPositionLimits();
        // Play uses _mobileInput, so the tag lookup must come first; Play also hides the overlay
        // and saves the offset just read.
        Play();
    }

    /// <summary>
    /// Bounds the anchored position to half the size difference each way. For example, a 2000 by
    /// 1000 map on an 800 by 600 screen gives x from -600 to 600 and y from -200 to 200. If the map
    /// is narrower than the screen, xMin exceeds xMax, and CanMove refuses both horizontal
    /// directions at 0.
    /// </summary>
    private void CalculateMapPositionLimits()
    {
        _mapWidth = _mapImage.preferredWidth;
        _mapHeight = _mapImage.preferredHeight;
        _screenWidth = GetComponentInParent<RectTransform>().rect.width;
        _screenHeight = GetComponentInParent<RectTransform>().rect.height;

        _mapPositionLimits = new Rect
        {
            xMin = (-_mapWidth / 2) + (_screenWidth / 2),
            yMin = (-_mapHeight / 2) + (_screenHeight / 2),
            xMax = (_mapWidth / 2) - (_screenWidth / 2),
            yMax = (_mapHeight / 2) - (_screenHeight / 2)
        };
    }

    private void Update()
    {
        // Only the Map state polls input, and Update does not run at all while Play has the object
        // deactivated.
        if (_state == PauseState.Map)
        {
            var touchX = CrossPlatformInputManager.GetAxisRaw("Horizontal");
            var touchY = CrossPlatformInputManager.GetAxisRaw("Vertical");

            if (touchX != 0 || touchY != 0)
            {
                UpdateDiscrete(touchX, touchY);
            }
        }
    }

    /// <summary>
    /// Places the map at the first recorded position plus the touch value times the screen size.
    /// For example, touchX 0.5 on an 800-wide screen puts x 400 past the start.
    /// </summary>
    private void UpdateContinous(float touchX, float touchY)
    {
        if (_startMapPosition == Vector2.zero)
        {
            _startMapPosition = GetCurrentMapPosition();
        }

        var deltaX = float.NaN;
        var deltaY = float.NaN;

        if (touchX > 0 && CanMove(MoveTo.Right))
        {
            deltaX = touchX * _screenWidth;
        }
        else if (touchX < 0 && CanMove(MoveTo.Left))
        {
            deltaX = touchX * _screenWidth;
        }

        if (touchY > 0 && CanMove(MoveTo.Up))
        {
            deltaY = touchY * _screenHeight;
        }
        else if (touchY < 0 && CanMove(MoveTo.Down))
        {
            deltaY = touchY * _screenHeight;
        }

        if (deltaX != float.NaN || deltaY != float.NaN)
        {
            MoveFromStartPosition(deltaX, deltaY);
        }
    }

    /// <summary>
    /// Steps by BaseMoveSpeed each frame rather than per second, so movement still works while
    /// Pause keeps Time.timeScale at 0.
    /// </summary>
    private void UpdateDiscrete(float axisX, float axisY)
    {
        var deltaX = 0f;
        var deltaY = 0f;

        // Unlike the touch buttons, the X-axis in axisX is inverted both on android and PC.
        if (axisX > 0 && CanMove(MoveTo.Left))
        {
            deltaX = -BaseMoveSpeed;
        }
        else if (axisX < 0 && CanMove(MoveTo.Right))
        {
            // CanMove tests the position before the step, so a step can end past a limit. For
            // example, x 590 moving right by 50 lands at 640 against an xMax of 600, and after
            // that this direction is refused.
            deltaX = BaseMoveSpeed;
        }

        // Positive Y likewise moves the map down.
        if (axisY > 0 && CanMove(MoveTo.Down))
        {
            deltaY = -BaseMoveSpeed;
        }
        else if (axisY < 0 && CanMove(MoveTo.Up))
        {
            deltaY = BaseMoveSpeed;
        }

        if (deltaX != 0 || deltaY != 0)
        {
            MoveMap(deltaX, deltaY);
        }
    }

    /// <summary>
    /// Each direction names where the map itself moves, and is allowed while the last position is
    /// strictly inside that limit.
    /// </summary>
    private bool CanMove(MoveTo direction)
    {
        switch (direction)
        {
            case MoveTo.Left:
                if (_lastMapPosition.x > _mapPositionLimits.xMin)
                {
                    return true;
                }
                break;
            case MoveTo.Right:
                if (_lastMapPosition.x < _mapPositionLimits.xMax)
                {
                    return true;
                }
                break;
            case MoveTo.Down:
                if (_lastMapPosition.y > _mapPositionLimits.yMin)
                {
                    return true;
                }
                break;
            case MoveTo.Up:
                if (_lastMapPosition.y < _mapPositionLimits.yMax)
                {
                    return true;
                }
                break;
        }

        return false;
    }

    public void Play()
    {
        _mobileInput.SetActive(true); // Show the mobile input again!
        // Saving here means each resume stores the map offset, even if the map was never opened.
        SaveLastMapPosition();
        Time.timeScale = 1;
        gameObject.SetActive(false);
        _state = PauseState.Playing;
    }

    public void Pause()
    {
        Time.timeScale = 0;
        _resumeButtom.gameObject.SetActive(true);
        // The map button only appears once the inventory holds an item named Map.
        _mapButtom.gameObject.SetActive(Inventory.Instance.Contains("Map"));
        _quitButtom.gameObject.SetActive(GameManager.CanPlayerQuitApplication());
        _mapImage.gameObject.SetActive(false);
        _arrows.SetActive(false);
        _backButtom.gameObject.SetActive(false);
        _mobileInput.SetActive(false); // Hides the mobile input if they're showing
        gameObject.SetActive(true);
        _resumeButtom.Select();
        // Calling OnSelect directly applies the selected visuals, so keyboard and gamepad
        // navigation start from Resume.
        _resumeButtom.OnSelect(null);
        _state = PauseState.Paused;
    }

    public void ShowMap()
    {
        _resumeButtom.gameObject.SetActive(false);
        _mapButtom.gameObject.SetActive(false);
        _quitButtom.gameObject.SetActive(false);
        _mobileInput.SetActive(false);
        // Moving before showing makes the map open at the position where it was left.
        MoveMapTo(_lastMapPosition);
        _mapImage.gameObject.SetActive(true);
        _arrows.SetActive(true);
        _backButtom.gameObject.SetActive(true);

        gameObject.SetActive(true);
        _backButtom.Select();
        _backButtom.OnSelect(null);

        _state = PauseState.Map;
    }

    public void OnEscapePressed()
    {
        switch (_state)
        {
            case PauseState.Playing:
                Pause();
                break;
            case PauseState.Paused:
                Play();
                break;
            // Escape on the map returns to the pause menu rather than resuming.
            case PauseState.Map:
                Pause();
                break;
            default:
                Debug.LogWarning($"Invalid state: {_state}. Ignoring ESC.");
                break;
        }
    }

    public void Quit()
    {
        GameManager.Instance.Quit();
    }

    public void SaveLastMapPosition()
    {
        SaveLastMapPosition(_lastMapPosition);
    }

    /// <summary>
    /// Stores the position as text, via Util, under keyPrefix plus LastMapPosition.
    /// </summary>
    public static void SaveLastMapPosition(Vector2 position, string keyPrefix = MainPrefsPrefix)
    {
        PlayerPrefs.SetString(keyPrefix + LastMapPositionKey, Util.FromVector2ToString(position));
    }

    public Vector2 GetLastMapPosition()
    {
        return _lastMapPosition;
    }

    public void MoveToRight()
    {
        MoveMap(BaseMoveSpeed, 0);
    }

    private Vector2 GetCurrentMapPosition()
    {
        return _mapImage.gameObject.GetComponent<RectTransform>().anchoredPosition;
    }

    /// <summary>
    /// A NaN delta keeps that axis at the last position instead of offsetting it from the start.
    /// </summary>
    private void MoveFromStartPosition(float deltaX, float deltaY)
    {
        // _startMapPosition can never be 0,0... At least not after it has been captured for the 1st time.
        float x;
        if (!float.IsNaN(deltaX))
        {
            x = _startMapPosition.x + deltaX;
        }
        else
        {
            x = _lastMapPosition.x;
        }

        float y;
        if (!float.IsNaN(deltaY))
        {
            y = _startMapPosition.y + deltaY;
        }
        else
        {
            y = _lastMapPosition.y;
        }

        MoveMapTo(new Vector2(x, y));
    }

    /// <summary>
    /// Offsets from the RectTransform's current anchoredPosition, which MoveMapTo keeps equal to
    /// _lastMapPosition.
    /// </summary>
    private void MoveMap(float deltaX, float deltaY)
    {
        var currentPosition = GetCurrentMapPosition();
        MoveMapTo(new Vector2(currentPosition.x + deltaX, currentPosition.y + deltaY));
    }

    private void MoveMapTo(Vector2 newPosition)
    {
        _lastMapPosition = newPosition;
        _mapImage.gameObject.GetComponent<RectTransform>().anchoredPosition = newPosition;
    }

    public static Vector3 ReadLastMapPosition()
    {
        return Util.FromStringToVector2(PlayerPrefs.GetString(LastMapPositionKey));
    }

    public static void ClearLastMapPositionKey(string extraKeyPrefix = null)
    {
        PlayerPrefs.DeleteKey(LastMapPositionKey);
        if (extraKeyPrefix != null)
        {
            PlayerPrefs.DeleteKey(extraKeyPrefix + LastMapPositionKey);
        }
    }

    /// <summary>
    /// Copies the prefixed saved offset into the unprefixed key that Start reads.
    /// </summary>
    public static void RestoreLastMapPositionFrom(string keyPrefix)
    {
        PlayerPrefs.SetString(LastMapPositionKey, PlayerPrefs.GetString(keyPrefix + LastMapPositionKey));
    }
}
