/*
 * Builds the level-select screen for the current world. Init calls InitButtons, which gets the
 * world's levels from GameRoot.Level and gives each one a SelectLevelButton, reusing a kept button
 * or instantiating a new one. Each button gets its label, a random sprite from the world's
 * LevelScreenAsset, its playable or coming-soon state and four record icons. Leftover buttons are
 * destroyed, and the rest are sorted by LevelInfo index and laid out in a zigzag row. The world's
 * background manager then follows the last button. _levelsButtons survives between Init calls so
 * buttons are recycled, and Dispose switches the background off.
 */
using UnityEngine;

using System.Collections.Generic;

using PathologicalGames;

using Soomla;
using Soomla.Levelup;

/// <summary>
/// Handles the Levels screen
/// </summary>
public class LevelsUI : UIManager {

    public GameObject buttonPrefab;
    public UIGrid grid;
    public UIScrollView scrollVeiew;
    /// <summary>
    /// Horizontal step between buttons, and the upward shift applied to every odd-position button.
    /// </summary>
    public Vector2 itemOffset = new Vector2(300f, 300f);
    /// <summary>
    /// Only x is used: the distance of the first button from the camera's left edge.
    /// </summary>
    public Vector2 leftBorderOffset = new Vector2(100f, 0f);
    /// <summary>
    /// Only y is used: the row's vertical offset from screen center.
    /// </summary>
    public Vector2 centerOffset = new Vector2(0f, -200f);
    public Camera targetCamera;
    public List<LevelScreenAsset> levelScreenAssetList;
    private List<Level> _levels;
    private List<GameObject> _levelsButtons;
    /// <summary>
    /// Asset last matched to the world type; InitBackground and Dispose act on its background
    /// manager.
    /// </summary>
    private LevelScreenAsset _currentScreenAsset;

    void OnEnable() {
    }

    void Start () {
    }

    public void Init() {
        grid.enabled = false;
        // Lists are created only when both are null, so a later Init keeps the existing buttons
        // for reuse.
        if (_levelsButtons == null && _levels == null) {
            _levelsButtons = new List<GameObject>();
            _levels = new List<Level>();
        }

        InitButtons();
    }



    private void InitButtons() {
        // The level list is replaced on every call, and buttons are matched to levels by position
        // i through GetButtonObject.
        _levels = GameRoot.Level.GetWorldLevels();
        for (int i = 0; i < _levels.Count; i++) {
            Level lvl = _levels[i];
            WorldInfo worldInfo = GameRoot.Level.GetCurrentWorldInfo();
            LevelInfo levelInfo = worldInfo.GetLevelInfoById(lvl.ID);
            GameObject buttonObject = GetButtonObject(i);
            SelectLevelButton button = buttonObject.GetComponent<SelectLevelButton>();
            // This runs once per level, so each pass disposes and deactivates the current
            // background before picking the asset again; InitBackground reactivates it after the
            // loop.
            SetScreenAsset(ref _currentScreenAsset, worldInfo.type);
            // The position is zeroed before reparenting under the scroll view; ArrangeButtons sets
            // the final localPosition afterwards.
            buttonObject.transform.position = Vector3.zero;
            buttonObject.transform.parent = scrollVeiew.transform;
            buttonObject.transform.localScale = Vector3.one;
            button.SetLabel(lvl.Name);
            if (_currentScreenAsset != null)
                button.SetSprite(_currentScreenAsset.sprites[Random.Range(0, _currentScreenAsset.sprites.Count)]);
            button.index = levelInfo.index;
            button.SetId(lvl.ID);
            // A button is playable only when the level can start and has a prefab; an active level
            // without a prefab gets the coming-soon state instead.
            button.Switch(lvl.CanStart() && levelInfo.levelPrefab != null);
            button.SwitchComingSoon(levelInfo.active && levelInfo.levelPrefab == null);
            // Record icons appear only on score-tracking levels that can start, and SetIcon then
            // decides each icon separately.
            button.SwitchIcons(levelInfo.trackScore && lvl.CanStart());
            SetIcon(lvl, levelInfo.GetCoinsScoreId(), button.coins.gameObject);
            SetIcon(lvl, levelInfo.GetRareItemScoreId(), button.rare.gameObject);
            SetIcon(lvl, levelInfo.GetPowerupScoreId(), button.powerup.gameObject);
            SetIcon(lvl, levelInfo.GetReviveScoreId(), button.checkpoint.gameObject);
            // Reused buttons are already in the list, so only newly instantiated ones are added.
            if (!_levelsButtons.Contains(buttonObject)) {
                _levelsButtons.Add(buttonObject);
            }
        }
        RemoveExceededButtons();
        SortByIndex(_levelsButtons);
        ArrangeButtons(_levelsButtons);
        scrollVeiew.UpdatePosition();
        InitBackground();
    }

    /// <summary>
    /// Removes buttons left over from a world with more levels. It always takes the element at
    /// levelCount because removal shifts the tail: with 5 buttons and 3 levels it runs for i=3 and
    /// i=4, removing index 3 both times and leaving 3 buttons.
    /// </summary>
    private void RemoveExceededButtons() {
        int buttonCount = _levelsButtons.Count;
        int levelCount = _levels.Count;
        for (int i = _levels.Count; i < buttonCount; i++) {
            GameObject button = _levelsButtons[levelCount];
            _levelsButtons.Remove(button);
            Destroy(button);
        }
    }

    private void InitBackground() {
        if (_currentScreenAsset != null) {
            _currentScreenAsset.backgroundManager.gameObject.SetActive(true);
            // After sorting, the last button is the highest-index level, so the background tracks
            // the end of the row; at least one button must exist.
            _currentScreenAsset.backgroundManager.target = _levelsButtons[_levelsButtons.Count - 1].transform;
            _currentScreenAsset.backgroundManager.Init();
        }        
    }

    /// <summary>
    /// UICenterOnChild is enabled only for this one CenterOn call on the first, lowest-index
    /// button, and switched off again afterwards.
    /// </summary>
    public void ResetScrollView() {
        scrollVeiew.GetComponent<UICenterOnChild>().enabled = true;
        scrollVeiew.GetComponent<UICenterOnChild>().CenterOn(_levelsButtons[0].transform);
        scrollVeiew.GetComponent<UICenterOnChild>().enabled = false;
    }

    /// <summary>
    /// When several assets share a world type, the last one in the list wins; when none match, the
    /// previous asset stays selected with its background already disabled.
    /// </summary>
    private void SetScreenAsset(ref LevelScreenAsset currentScreenAsset, CustomItemType worldType) {
        if (currentScreenAsset != null) {
            currentScreenAsset.backgroundManager.Dispose();
            currentScreenAsset.backgroundManager.gameObject.SetActive(false);
        }
        for (int i = 0; i < levelScreenAssetList.Count; i++) {
            LevelScreenAsset asset = levelScreenAssetList[i];
            if (asset.worldType == worldType) {
                currentScreenAsset = asset;
            }
        }        
    }

    /// <summary>
    /// Sorts in place by SelectLevelButton.index in ascending order using adjacent swaps; buttons
    /// with equal indices keep their relative order.
    /// </summary>
    private void SortByIndex(List<GameObject> array) {
        for (int i = 0; i < array.Count; i++) {
            for (int j = 0; j < array.Count - i - 1; j++) {
                if (array[j].GetComponent<SelectLevelButton>().index > array[j + 1].GetComponent<SelectLevelButton>().index) {
                    GameObject temp = array[j];
                    array[j] = array[j + 1];
                    array[j + 1] = temp;
                }
            }
        } 
    }

    private void ArrangeButtons(List<GameObject> items) {
        Vector3 startPos;
        // Viewport point (0, 0.5) is the left edge at mid-height; (0.5, 0.5) below is the screen
        // center.
        Vector3 leftBorderWorldPosition = targetCamera.ViewportToWorldPoint(new Vector3(0f, 0.5f, 0f));
        Vector3 centerScreenWorldPosition = targetCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f));
        startPos = new Vector3(leftBorderWorldPosition.x + leftBorderOffset.x, centerScreenWorldPosition.y + centerOffset.y, 0f);
        for (int i = 0; i < items.Count; i++) {
            GameObject item = items[i];
            // With the default offset (300, 300), buttons 0 to 3 get x = start, +300, +600, +900,
            // and y alternates between start and start+300. The world-derived start is applied as
            // a local position.
            Vector3 itemPosition = new Vector3(startPos.x + i * itemOffset.x, startPos.y + i % 2 * itemOffset.y, 0f);
            item.transform.localPosition = itemPosition;
        }
    }

    /// <summary>
    /// An index past the list returns a fresh prefab instance that is not yet in the list;
    /// InitButtons adds it.
    /// </summary>
    public GameObject GetButtonObject(int levelIndex) {
        GameObject buttonObject = null;
        if (levelIndex < _levelsButtons.Count) {
            buttonObject = _levelsButtons[levelIndex];
        } else {
            buttonObject = Instantiate(buttonPrefab);
        }
        return buttonObject;
    }

    /// <summary>
    /// An icon shows only when the score's record is exactly 100; a missing score id hides it.
    /// </summary>
    private void SetIcon(Level level, string scoreId, GameObject icon) {
        Score score;
        if (level.Scores.TryGetValue(scoreId, out score)) {
            if (score.Record == 100d) {
                icon.SetActive(true);
            } else {
                icon.SetActive(false);
            }
        } else {
            icon.SetActive(false);
        }
    }

    private void UpdateGrid(UIGrid grid, List<GameObject> items) {
        grid.enabled = true;
        for (int i = 0; i < items.Count; i++) {
            GameObject item = items[i];
            item.transform.parent = grid.transform;
            item.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        grid.Reposition();
    }

    /// <summary>
    /// Leaves the buttons in place and only shuts down the current world's background.
    /// </summary>
    public void Dispose() {
        if (_currentScreenAsset != null) {
            _currentScreenAsset.backgroundManager.Dispose();
            _currentScreenAsset.backgroundManager.gameObject.SetActive(false);
        }
    }
}
