/*
 * Level editor controls. InitEditor copies the current field size into the sliders, and the slider
 * change handler resizes the field through FieldManager once initialisation is done. Each click in
 * Update paints the selected prefab onto the clicked tile. The remaining buttons forward relocate,
 * save, load and play to LevelEditor.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelEditorWindow : UIElement
{
    public static LevelEditorWindow Instance;

    [Header("Field Size")]
    public Text XSizeText;
    public Text YSizeText;

    public Slider XSlider;
    public Slider YSlider;

    /// <summary>
    /// Guards OnSizeChange. Assigning slider values in InitEditor can fire the change handler, and
    /// without this flag the field would be resized while the second slider still holds its old
    /// value.
    /// </summary>
    private bool initFinished;
    private Vector2Int fieldSize;

    [Header("Level Relocation")]
    public InputField NewLevelNumField;

    [Header("Prefabs")]
    public GameObject[] ButtonDots;

    /// <summary>
    /// -1 means no prefab is selected, so clicks paint nothing.
    /// </summary>
    private int prefabIdx;

    private void Awake()
    {
        Instance = this;
    }

    public void InitEditor()
    {
        initFinished = false;
        fieldSize = FieldManager.GetFieldSize();

        XSlider.value = fieldSize.x;
        YSlider.value = fieldSize.y;

        // Starting with no selection hides every button dot, because no index equals -1.
        SetPrefabIdx(-1);

        initFinished = true;
    }

    public void SetPrefabIdx(int newIndex)
    {
        prefabIdx = newIndex;
        for (int i = 0; i < ButtonDots.Length; i++)
        {
            // Empty slots in the array are skipped instead of being toggled.
            if (ButtonDots[i])
            {
                ButtonDots[i].SetActive(i == newIndex);
            }
        }
    }

    private void Update()
    {
        if (MouseController.IsMouseClick(0))
        {
            Vector3 pressPoint = MouseController.PressPoint();

            // Adding 0.5 before flooring rounds to the nearest tile: x 2.6 gives 3, x 2.4 gives 2,
            // x -1 (the border) gives -1. The press point's z is used as the grid's second axis.
            var pressVector = new Vector2Int(Mathf.FloorToInt(pressPoint.x + 0.5f), Mathf.FloorToInt(pressPoint.z + 0.5f));

            if (prefabIdx != -1)
            {
                FieldManager.Instance.UpdateFieldTile(pressVector, prefabIdx);
            }
        }
    }

    public void OnSizeChange()
    {
        var newXSize = (int)XSlider.value;
        var newYSize = (int)YSlider.value;

        XSizeText.text = "X Size = " + newXSize;
        YSizeText.text = "Y Size = " + newYSize;

        if (!initFinished)
            return;

        var size = new Vector2Int(newXSize, newYSize);
        // Resize runs only on a real change, so slider moves that truncate to the same integers do
        // nothing.
        if (size != fieldSize)
        {
            fieldSize = size;
            FieldManager.Instance.Resize(size);
        }
    }

    public void Relocate()
    {
        // Empty or non-numeric text leaves 0, which RelocateCurrentLevel refuses.
        int.TryParse(NewLevelNumField.text, out int newLevelNum);
        LevelEditor.Instance.RelocateCurrentLevel(newLevelNum);
    }

    public void SaveLevel()
    {
        LevelEditor.Instance.SaveCurrentLevel();
    }

    public void LoadLevel()
    {
        LevelEditor.Instance.LoadCurrentLevel();
    }

    public void PlayLevel()
    {
        LevelEditor.PlayLevel();
    }
}
