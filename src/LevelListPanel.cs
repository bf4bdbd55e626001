/*
 * Builds a grid of level buttons by cloning a template button into ButtonHolder. Each clone is
 * placed by shifting the template's anchors by one step per column and per row. Awake must run
 * first to capture the template anchors and the table size. The add-level button takes the next
 * free cell, if one remains, and clicks forward to LevelEditor.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelListPanel : UIElement
{
    [Header("Buttons")]
    public Button LevelButton;
    public Button AddLevelButton;

    public Transform ButtonHolder;

    [Header("Table")]
    public Vector2Int TableSize;
    public Vector2 XStep;
    public Vector2 YStep;

    private Vector2 anchorMin;
    private Vector2 anchorMax;


    private int width;
    private int height;
    private int tableNum;

    private void Awake()
    {
        var rectTr = LevelButton.GetComponent<RectTransform>();
        anchorMin = rectTr.anchorMin;
        anchorMax = rectTr.anchorMax;
            
        width = TableSize.x;
        height = TableSize.y;
        // Grid capacity: a 4 by 3 table holds 12 buttons.
        tableNum = width * height;
    }

    public void BuildTable(int levelNum)
    {
        ClearTable();

        // The template is activated so its clones come out active, and it is hidden again after
        // the loop.
        LevelButton.gameObject.SetActive(true);

        // Levels beyond the grid capacity get no button.
        levelNum = Mathf.Min(levelNum, tableNum);


        var buttonSample = LevelButton.transform;

        for (int i = 0; i < levelNum; i++)
        {
            var button = Instantiate(buttonSample, Vector3.zero, Quaternion.identity, ButtonHolder) as RectTransform;
            button.GetChild(0).GetComponent<Text>().text = (i+1).ToString();

            // A per-iteration copy, so each listener captures its own index instead of the shared
            // loop variable.
            var buttonIdx = i;
            button.GetComponent<Button>().onClick.AddListener(() => { ButtonPressed(buttonIdx); });

            SetButton(button, i);
        }

        LevelButton.gameObject.SetActive(false);


        // The add button appears only when a free cell is left after the last level.
        if (levelNum < tableNum)
        {
            AddLevelButton.gameObject.SetActive(true);
            SetButton(AddLevelButton.GetComponent<RectTransform>(), levelNum);
        }
        else
        {
            AddLevelButton.gameObject.SetActive(false);
        }
    }

    private void ClearTable()
    {
        foreach (Transform tr in ButtonHolder)
        {
            Destroy(tr.gameObject);
        }
    }

    private void SetButton(RectTransform buttonRect, int positionIdx)
    {
        // Cells are filled row by row. With width 4, index 6 gives column 2 and row 1, so the
        // shift is XStep*2 + YStep*1.
        Vector2Int cell = new Vector2Int(positionIdx % width, positionIdx / width);

        var vStep = XStep * cell.x + YStep * cell.y;
        buttonRect.anchorMin = anchorMin + vStep;
        buttonRect.anchorMax = anchorMax + vStep;

        // Zero offsets make the rect fill exactly the shifted anchor area.
        buttonRect.offsetMin = Vector2.zero;
        buttonRect.offsetMax = Vector2.zero;
    }

    private void ButtonPressed(int buttonIdx)
    {
        LevelEditor.Instance.LoadLevel(buttonIdx);
    }

    public void AddLevelButtonPressed()
    {
        LevelEditor.Instance.AddLevel();
    }
}
