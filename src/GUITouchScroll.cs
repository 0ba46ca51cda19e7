/*
 * Draws a touch-scrollable vertical list of buttons with Unity's immediate-mode GUI and remembers
 * the first button pressed. Callers size the list with SetNumRows (Awake does so from the
 * serialized numRows), fill it with SetRow, then poll GetLastClickedRow and call ResetLastClicked
 * to accept another click. Update reads a single touch to drag the list, pick a row or start an
 * inertial glide, while OnGUI lays the list out from the screen size and draws only visible rows.
 * The listSize and windowRect computed in DoWindow are reused by Update's hit tests on the next
 * frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUITouchScroll : MonoBehaviour
{
    public Font labelFont;

    /// <summary>
    /// Carries a label plus a flag and index supplied by the caller; nothing here reads the flag or
    /// index.
    /// </summary>
    public class ButtonRow
    {
        public string strButtonName;
        public bool isFileButton;
        public int iObjectIndex;

        public ButtonRow(string strName, bool _isFileButton, int _iObjectIndex)
        {
            strButtonName = strName;
            isFileButton = _isFileButton;
            iObjectIndex = _iObjectIndex;
        }
    }

    public Vector2 vWindowSize;
    public GUISkin optionsSkin;
    public GUIStyle rowNotSelectedStyle;
    public MenuBackgroundManager backgroundManager;

    float scrollVelocity;
    float timeTouchPhaseEnded;
    float fSlideSpeed = 3; // make sliding more sensitive

    public Vector2 scrollPosition;
    public int numRows;

    ButtonRow[] rows;
    public Vector2 rowSize;
    public Vector2 windowMargin;
    public Vector2 listMargin;

    public Rect windowRect;

    Vector2 listSize;
    GUIStyle labelCalibrateStyle;

    /// <summary>
    /// Row under a touch that began inside the list, or -1 once the touch moves, leaves the list or
    /// is cancelled, or when there is not exactly one touch.
    /// </summary>
    int selected = -1;

    public float inertiaDuration = 0.75f;

    ButtonRow lastClickedRow = null;

    public bool bEnabledScroll = true;

    void Awake()
    {
        SetNumRows(numRows);
    }

    public void SetNumRows(int iNumRows)
    {
        numRows = iNumRows;
        // Replaces the array, dropping earlier rows; unset rows are null and DoWindow labels them
        // "button".
        rows = new ButtonRow[iNumRows];
    }

    public void SetRow(int iRowNr, int iObjectIndex, string strName, bool isFileButton)
    {
        // iRowNr must lie in 0..numRows-1, or the array index throws.
        rows[iRowNr] = new ButtonRow(strName, isFileButton, iObjectIndex);
    }

    void Start()
    {
        labelCalibrateStyle = new GUIStyle();
        labelCalibrateStyle.normal.textColor = Color.white;
        labelCalibrateStyle.fontSize = 60;
        labelCalibrateStyle.alignment = TextAnchor.UpperCenter;
        labelCalibrateStyle.font = labelFont;
    }

    void Update()
    {
        if (Input.touchCount != 1)
        {
            selected = -1;

            if (scrollVelocity != 0.0f)
            {
                // slow down over time
                float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;

                // At or past either end, the velocity flips sign so the glide turns back; e.g. 10
                // rows of 100 with a 400-high list give an upper limit of 600.
                if (scrollPosition.y <= 0 || scrollPosition.y >= numRows * rowSize.y - listSize.y)
                {
                    scrollVelocity = -scrollVelocity;
                }

                // Speed falls linearly to zero over inertiaDuration; 0.375 s after release with
                // 0.75 s, t is 0.5 and the frame moves at half the release speed.
                float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
                scrollPosition.y += frameVelocity * Time.deltaTime;

                if (t >= 1.0f)
                {
                    scrollVelocity = 0.0f;
                }
            }
        }
        else
        {
            Touch touch = Input.touches[0];
            bool insideList = IsTouchInsideList(touch.position);

            if (touch.phase == TouchPhase.Began && insideList)
            {
                selected = TouchToRowIndex(touch.position);
                scrollVelocity = 0.0f;
            }

            else if (touch.phase == TouchPhase.Canceled || !insideList)
            {
                selected = -1;
            }

            else if (touch.phase == TouchPhase.Moved && insideList)
            {
                selected = -1;
                scrollPosition.y += touch.deltaPosition.y * fSlideSpeed;
            }

            else if (touch.phase == TouchPhase.Ended)
            {
                if (selected <= -1 || !insideList)
                {
                    if (Mathf.Abs(touch.deltaPosition.y) >= 10.0f)
                    {
                        // Only a final-frame swipe of at least 10 pixels starts a glide; pixels
                        // per second is truncated to int before scaling.
                        scrollVelocity = (int)(touch.deltaPosition.y / touch.deltaTime) * fSlideSpeed;
                    }
                    timeTouchPhaseEnded = Time.time;
                }
            }
        }
    }

    void OnGUI()
    {
        if (!bEnabledScroll)
            return;

        GUI.skin = optionsSkin;

        DoWindow(0);
    }

    public ButtonRow GetLastClickedRow()
    {
        return lastClickedRow;
    }

    public void ResetLastClicked()
    {
        lastClickedRow = null;
    }

    void DoWindow(int windowID)
    {

        // Sizes are recomputed on every GUI pass, so they follow resolution changes.
        rowSize.x = Screen.width * 0.4328f;
        rowSize.y = Screen.height / 8f;

        // our buttons
        if (Screen.width < 1024)
        {
            rowNotSelectedStyle.fontSize = 30;
        }

        // innner part of window
        windowRect 	= new Rect(Screen.width * 0.28489584f, Screen.height * 0.35f, rowSize.x + 20, Screen.height);
        listSize 	= new Vector2(windowRect.width - 2 * listMargin.x, windowRect.height - Screen.height * 0.38f);

        // position of the scroll list in the GUI
        Rect scrollRect = new Rect(Screen.width * 0.28489584f, Screen.height * 0.35f, listSize.x, listSize.y);

        // this gui big rectangle to scroll in
        Rect guiBigRect = new Rect(0, 0, rowSize.x, numRows * rowSize.y);
        GUI.skin = optionsSkin;
        // Writing the returned position back keeps one scroll value shared by the GUI view and
        // Update's touch code.
        scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, guiBigRect, false, false);

        // set row
        Rect rect = new Rect(0, 0, rowSize.x, rowSize.y);

        // for each row
        for (int i = 0; i < numRows; i++)
        {
            // is this row visible?
            if ((rect.yMax >= scrollPosition.y && rect.yMin <= scrollPosition.y + scrollRect.height))
            {
                bool ret = false;

                string strButtonName = "button";

                if (rows != null && rows[i] != null)
                {
                    strButtonName = rows[i].strButtonName;
                }

                ret = GUI.Button(rect, strButtonName, rowNotSelectedStyle);

                // While a click is held, later clicks are ignored; a row never set stores null,
                // which reads the same as no click.
                if (ret == true && lastClickedRow == null)
                {
                    lastClickedRow = rows[i];
                }
            }

            rect.y += rowSize.y;
        }

        GUI.EndScrollView();
    }

    int TouchToRowIndex(Vector2 touchPos)
    {
        // Touch y grows upward and GUI y downward, so it is flipped, offset by scroll and margins,
        // then divided by row height: screen 1000, touch 600, scroll 50, zero margins, row 125
        // gives 450 and index 3.
        float y = (Screen.height - touchPos.y);
        y += scrollPosition.y;
        y -= windowMargin.y;
        y -= listMargin.y;

        int index = (int)(y / rowSize.y);

        // The cap is numRows, one past the last valid row index.
        index = Mathf.Min(index, numRows);

        return index;
    }

    bool IsTouchInsideList(Vector2 touchPos)
    {
        // Flipped to GUI coordinates to match the list rectangle from the last DoWindow layout.
        Vector2 pos = new Vector2(touchPos.x, Screen.height - touchPos.y);

        Rect listRect = new Rect(listMargin.x + windowRect.x, listMargin.y + windowRect.y, listSize.x, listSize.y);

        return listRect.Contains(pos);
    }
}
