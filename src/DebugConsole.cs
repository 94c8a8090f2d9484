/*
 * In-game debug menu drawn with the immediate-mode GUI and toggled by the back-quote key. ResetGUI
 * parses the JSON asset into categories, each mapping command names to argument lists, and
 * ComputeNextButton turns the current level into a list of labels that OnGUI lays out as a paged
 * grid. A click on a category moves to its commands. A click on a command hands its name and
 * arguments to LaunchCommand, which builds it through CommandFunctorFactory and calls Initialize,
 * Execute and Dispose on it by reflection. Messages rise on screen as a popup shared by every
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Debug = UnityEngine.Debug;
using System;
using Valbezo.Debug;

public class DebugConsole : MonoBehaviour
{

    /// <summary>
    /// JSON text whose top-level entry named by the category keyword lists the categories; it is
    /// parsed again each time the menu goes back to the category list.
    /// </summary>
    public TextAsset _consoleCommandsJson;

    /// <summary>
    /// _maxRows × _maxColumns buttons make one page; with 15 and 6 a page holds 90 labels.
    /// </summary>
    public int _maxRows = 15;
    public int _maxColumns = 6;
    public float _marginVertical = 20f;
    public float _marginHorizontal = 20f;
    public float _spaceBetweenButtonsHorizontal = 5f;
    public float _spaceBetweenButtonsVertical = 5f;

    /// <summary>
    /// Static so that LogMessage, which is static, can post a popup that any console instance
    /// draws; null means no popup.
    /// </summary>
    private static string sMessagePopup = null;
    private static float sPopupYPos;

    [SerializeField]
    private bool _show = false;

    private bool _showFPS = false;
    
    private bool _debugOn = false;

    //Structure
    private IList _currentList;
    /// <summary>
    /// 1 while categories are listed and 2 while the commands of one category are; 0 only inside
    /// ResetGUI, before its ComputeNextButton call.
    /// </summary>
    private int _depth;
    /// <summary>
    /// Display name of a category to its command table, or to null when the category's commands are
    /// not a JSON object.
    /// </summary>
    private Dictionary<string, object> _categoryDict;
    /// <summary>
    /// Commands of the chosen category: command name to argument list, or to null for a command
    /// with no argument object.
    /// </summary>
    private Dictionary<string, object> _commandDict;
    private List<object> _argList;
    /// <summary>
    /// The clicked label at each level: a category display name at depth 1, a command name at depth
    /// 2; cleared after a launch.
    /// </summary>
    private string _commandName;
    private object[] _commandArgs;

    //Sizes
    private float _yPos;
    private float _xPos;
    private float _width;
    private float _height;
    private float _widthPlus;
    private float _heightPlus;
    private float _widthControls;
    private float _widthControlsPlus;

    //Buttons
    private int _curRow;
    /// <summary>
    /// The page shown covers _currentList indices from _minIndex up to, but not including,
    /// _maxIndex.
    /// </summary>
    private int _minIndex = 0;
    private int _maxIndex = 0;

    //FPS
    float timeA;
    /// <summary>
    /// Frames counted in the current second; lastFPS keeps the last full count.
    /// </summary>
    public int fps;
    public int lastFPS;
    /// <summary>
    /// Measured in ComputeSize, so it must be set before Awake runs.
    /// </summary>
    public GUIStyle textStyle;

    private float _screenWidth;

    private void ComputeSize()
    {
        // Every grid cell is sized from the width and height of the text "+-" in textStyle.
        Vector2 textSize = textStyle.CalcSize(new GUIContent("+-"));
        float itemHeight = textSize.y;
        float itemWidth = textSize.x;
        
        // The panel top sits a third of the way down, in integer arithmetic: a 900-pixel screen
        // gives 900 − 900 × 2 / 3 = 300.
        _yPos = Screen.height - Screen.height * 2 / 3;

        _xPos = 0;
        _width = _maxColumns * (itemWidth + _spaceBetweenButtonsHorizontal);
        // Example: margins 20, 15 rows, item height 18 and spacing 5 give 3 × 20 + 15 × 23 = 405.
        _height = 3 * _marginVertical + _maxRows * (itemHeight + _spaceBetweenButtonsVertical);

        _widthPlus = 0;
        // One row plus a margin: the band at the bottom of the panel where the back, exit, debug
        // and FPS buttons are placed.
        _heightPlus = _marginVertical + 1 * (itemHeight + _spaceBetweenButtonsVertical);

        // Each paging button takes a fifth of the inner width: width 300 with margin 20 gives 2 ×
        // 280 / 10 = 56.
        _widthControls = 2 * (_width - _marginHorizontal) / 10;
        _widthControlsPlus = 2 * (_width + _marginHorizontal);
    }

    void Awake()
    {
        // Sizes are measured before the menu is built, and commands are registered with the
        // factory afterwards so that LaunchCommand can create them by name.
        ComputeSize();
        ResetGUI();
        CommandFunctorFactory.Instance.RegisterCommands(gameObject);
    }
    
    /// <summary>
    /// Rebuilds _categoryDict from the JSON asset and lists the categories from their first page;
    /// the back button calls it too, so the asset is read again each time.
    /// </summary>
    private void ResetGUI()
    {
        // Start with whole category list
        _categoryDict = new Dictionary<string, object>();

        // Load json file from project
        JSONObject commandsJson = new JSONObject(_consoleCommandsJson.text);

        // Disentangle file
        for (int i = 0; i < commandsJson.list.Count; ++i)
        {
            // Only the top-level entry whose key equals the category keyword from GameParams is
            // read; other entries are ignored.
            if (commandsJson.keys[i] == GameParams.GetValue("DebugConsoleKeyWordForCategory"))
            {
                _currentList = ((JSONObject)commandsJson.list[i]).list;
                for (int k = 0; k < _currentList.Count; ++k)
                {
                    JSONObject category = (JSONObject)_currentList[k];
                    // A category is read only when its first key is the name keyword; list[0] then
                    // holds its name and list[1] its commands.
                    if (category.keys[0] == GameParams.GetValue("DebugConsoleKeyWordForName"))
                    {
                        Dictionary<string, object> categoryObject = new Dictionary<string, object>();
                        string catName = ((JSONObject)category.list[0]).str;
                        // catName[0] needs a non-empty name. A name "cheats" becomes "Cheats...";
                        // a name equal to a CommandProperties.EType member also gets "DEBUG " in
                        // front.
                        string catNameDisplay = char.ToUpper(catName[0]) + catName.Substring(1) + "...";
                        foreach (string type in Enum.GetNames(typeof(CommandProperties.EType)))
                        {
                            if(type == catName)
                            {
                                catNameDisplay = "DEBUG " + char.ToUpper(catName[0]) + catName.Substring(1)  + "...";
                                break;
                            }
                        }

                        categoryObject.Add(catNameDisplay, null);
                        JSONObject commandsObject = (JSONObject)category.list[1];
                        if (commandsObject.type == JSONObject.Type.OBJECT)
                        {
                            Dictionary<string, object> commandDict = new Dictionary<string, object>();
                            for (int l = 0; l < commandsObject.list.Count; ++l)
                            {
                                string commandName = commandsObject.keys[l];
                                // Commands whose key starts with an underscore are left out of the
                                // menu.
                                if(commandName[0] == '_')
                                {
                                    continue;
                                }

                                // Entered as null first, so a command whose value is not an object
                                // still gets a button and is launched without arguments.
                                commandDict.Add(commandName, null);

                                JSONObject commandObject = (JSONObject)commandsObject.list[l];
                                if (commandObject.type == JSONObject.Type.OBJECT)
                                {
                                    List<object> argList = new List<object>();
                                    for (int m = 0; m < commandObject.list.Count; ++m)
                                    {
                                        JSONObject argObject = (JSONObject)commandObject.list[m];
                                        // Each argument becomes a string, a list of strings for an
                                        // array, or a dictionary for an object, in file order;
                                        // these are the parameters Initialize receives. Other JSON
                                        // types are skipped.
                                        if (argObject.type == JSONObject.Type.STRING)
                                        {
                                            argList.Add(argObject.str);
                                        }
                                        else if (argObject.type == JSONObject.Type.ARRAY)
                                        {
                                            List<string> strList = new List<string>();
                                            for (int n = 0; n < argObject.list.Count; ++n)
                                            {
                                                strList.Add(((JSONObject)argObject.list[n]).str);
                                            }
                                            argList.Add(strList);
                                        }
                                        else if (argObject.type == JSONObject.Type.OBJECT)
                                        {
                                            argList.Add((Dictionary<string, object>)argObject.ToDictionary());
                                        }
                                    }
                                    commandDict[commandName] = argList;

                                }
                            }
                            categoryObject[catNameDisplay] = commandDict;
                        }

                        // Keyed by the display name shown on its button; a duplicate category name throws.
                        _categoryDict.Add(catNameDisplay, categoryObject[catNameDisplay]);
                    }
                }
            }
        }

        _maxIndex = Mathf.Min(_maxRows * _maxColumns, _categoryDict.Count);
        _depth = 0;
        ComputeNextButton();
    }

    /// <summary>
    /// Goes one level deeper and lists that level's labels: depth 1 lists the category names, depth
    /// 2 the commands of the category named in _commandName. Any other depth leaves _currentList
    /// null, so OnGUI draws no grid.
    /// </summary>
    private void ComputeNextButton()
    {
        ++_depth;

        _currentList = null;

        switch (_depth)
        {
            case 1:
                {
                    // The keys are copied in dictionary enumeration order.
                    _currentList = new List<string>(_categoryDict.Keys);
                }
                break;
            case 2:
                {
                    object categoryCommands = null;
                    // An unknown category name leaves the list null instead of throwing.
                    if (_categoryDict.TryGetValue(_commandName, out categoryCommands))
                    {
                        _currentList = new List<string>(((Dictionary<string, object>)categoryCommands).Keys);
                    }
                }
                break;
        }

        // Reset so a new level starts at its first page and an empty list shows no buttons.
        _minIndex = 0;
        _maxIndex = 0;
        if (_currentList != null)
        {
            _maxIndex = Mathf.Min(_maxRows * _maxColumns, _currentList.Count);
        }
    }

    /// <summary>
    /// Paging buttons are drawn only when the page is full. Because _maxIndex is absolute, it stays
    /// at or above the page size once a later page is shown. Example with 90 labels per page and
    /// 100 labels: "+" moves to 90..100, and "-" moves back to 0..90.
    /// </summary>
    private void UpdateControlButtons()
    {
        if (_maxIndex < _maxColumns * _maxRows)
        {
            return;
        }

        float xPos = _xPos + _marginHorizontal;

        GUIStyle textStyle = new GUIStyle();
        Vector2 textSize = textStyle.CalcSize(new GUIContent("---"));
        float yPos = _yPos + _height - _heightPlus * 1.1f - _marginVertical;
        float itemHeight = textSize.y;
        float itemWidth = textSize.x;

        if (_minIndex > 0 && GUI.Button(new Rect(xPos + _width - _widthControlsPlus  + _marginHorizontal, yPos, _widthControls, itemHeight), "-"))
        {
            _minIndex -= _maxColumns * _maxRows;

            // The clamp keeps a step back from going below index 0.
            _minIndex = _minIndex < 0 ? 0 : _minIndex;
            _maxIndex = _minIndex + _maxColumns * _maxRows;
            _maxIndex = Mathf.Min(_currentList.Count, _maxIndex);
        }


        // "+" is offered only while labels remain past this page.
        if (_currentList != null && _maxIndex < _currentList.Count && GUI.Button(new Rect(xPos + _width - _widthControlsPlus + _widthControls + _marginHorizontal, yPos, _widthControls, itemHeight), "+"))
        {
            _minIndex += _maxColumns * _maxRows;

            _maxIndex = _minIndex + _maxColumns * _maxRows;
            _maxIndex = Mathf.Min(_currentList.Count, _maxIndex);
        }
    }

    /// <summary>
    /// Draws the back button ("Retour") once a level is shown. It decrements _depth, but ResetGUI
    /// then sets _depth to 0 and ComputeNextButton sets it to 1, so the button always returns to
    /// the category list whatever the depth.
    /// </summary>
    private void UpdateDepth()
    {
        if (_depth == 0)
        {
            return;
        }

        float xPos = _xPos + _marginHorizontal;

        GUIStyle textStyle = new GUIStyle();
        Vector2 textSize = textStyle.CalcSize(new GUIContent("---"));

        float yPos = _yPos + _height - _heightPlus * .9f - _marginVertical;
        float itemHeight = textSize.y;
        float itemWidth = textSize.x;

        // Places the button at five times the left margin.
        xPos = xPos * 5;

        if (GUI.Button(new Rect(xPos, yPos, itemWidth, itemHeight), "Retour"))
        {
            _minIndex = 0;

            --_depth;

            _commandName = null;
            _commandArgs = null;

            ResetGUI();
        }
    }

    /// <summary>
    /// Builds the command named _commandName through CommandFunctorFactory and drives it by
    /// reflection. When arguments exist it calls Initialize with _commandArgs as parameters, then
    /// Execute, then Dispose. The functor's type needs methods of these names whose parameters
    /// match the argument count and types.
    /// </summary>
    private void LaunchCommand()
    {
        if(_commandName == null)
        {
            return;
        }

        object commandFunctor = CommandFunctorFactory.Instance.Create(_commandName);

        if (_commandArgs != null && commandFunctor != null)
        {
            bool launched = true;
            try
            {
                // The argument array comes straight from the JSON, so Initialize must accept
                // strings, string lists or dictionaries in that order.
                commandFunctor.GetType().InvokeMember("Initialize", BindingFlags.InvokeMethod, null, commandFunctor, _commandArgs);
            }
            catch(Exception e)
            {
                // A failing Initialize is logged and Execute is skipped, but Dispose below still
                // runs.
                launched = false;
                Debug.LogError(_commandName + " : " + e.Message);
            }

            if(launched)
            {
                commandFunctor.GetType().InvokeMember("Execute", BindingFlags.InvokeMethod, null, commandFunctor, null);
                
            }

            commandFunctor.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null, commandFunctor, null);

            // Cleared so that a later launch needs a new click.
            _commandName = null;
            _commandArgs = null;
        }
        else if (commandFunctor != null)
        {
            commandFunctor.GetType().InvokeMember("Execute", BindingFlags.InvokeMethod, null, commandFunctor, null);

            commandFunctor.GetType().InvokeMember("Dispose", BindingFlags.InvokeMethod, null, commandFunctor, null);

            _commandName = null;
            _commandArgs = null;
        }
        else
        {
            // An unknown name leaves _commandName set and shows the message as a popup.
            LogMessage("Unknown command : " + _commandName);
        }
    }

    /// <summary>
    /// Handles a click on label i of the current list. The cast holds because ComputeNextButton
    /// always fills _currentList with a List&lt;string&gt;.
    /// </summary>
    private void OnButtonClicked(int i)
    {
        switch (_depth)
        {
            // At depth 0 the label is launched directly as a command with no arguments.
            case 0:
                {
                    _commandName = ((List<string>)_currentList)[i];
                    _commandArgs = null;

                    LaunchCommand();
                }
                break;
            case 1:
                {
                    _commandName = ((List<string>)_currentList)[i];

                    object categoryCommands = null;
                    if (_categoryDict.TryGetValue(_commandName, out categoryCommands))
                    {
                        // Kept so that the depth-2 click can look up the command's arguments.
                        _commandDict = (Dictionary<string, object>)categoryCommands;

                        ComputeNextButton();
                    }
                }
                break;
            case 2:
                {
                    _commandName = ((List<string>)_currentList)[i];

                    object commandArgs = null;
                    if (_commandDict.TryGetValue(_commandName, out commandArgs))
                    {
                        // A null entry (a command without an argument object) gives null
                        // _commandArgs, which LaunchCommand runs without Initialize.
                        _argList = (List<object>)commandArgs;
                        _commandArgs = _argList == null ? null : _argList.ToArray();

                        LaunchCommand();
                    }
                    else
                    {
                        Debug.LogError("Couldn't find command : " + _commandName);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Runs for each GUI event, possibly several times a frame. The popup is drawn and moved first,
    /// even while the menu is hidden. Then come the panel, the grid, paging, back, debug, exit and
    /// FPS controls.
    /// </summary>
    void OnGUI()
    {
        if (sMessagePopup != null)
        {
            GUIStyle fontStyle = new GUIStyle();
            fontStyle.normal.textColor = new Color(1.0f, 1.0f,1.0f, sPopupYPos % Screen.height);
            fontStyle.fontStyle = FontStyle.Bold;
            fontStyle.fontSize = 12;
            fontStyle.alignment = TextAnchor.MiddleCenter;
            GUI.Label(new Rect(0, sPopupYPos, Screen.width, Screen.height), sMessagePopup, fontStyle);

	        // The popup rises one pixel per OnGUI call, since 1 % Screen.height is 1 on any screen
	        // taller than a pixel. It is cleared once its y reaches a fifth of the height: on a
	        // 900-pixel screen it goes from 300 to 180 in 120 calls.
	        if (sPopupYPos <= Screen.height / 5)
	        {
		        sMessagePopup = null;
	        }
	        else
	        {
		        sPopupYPos -= 1 % Screen.height;
	        }
        }

        if (!_show)
        {
            return;
        }


        GUIStyle textStyle = new GUIStyle();
        Vector2 textSize = textStyle.CalcSize(new GUIContent("-----"));

        float xPos = _xPos + _marginHorizontal;
        float yPos = _yPos + _marginVertical;
        float itemHeight = textSize.y;
        float itemWidth = textSize.x;
        if (_currentList != null)
        {
            GUI.Box(new Rect(_xPos, _yPos, _width, _height), "");
            // j counts buttons from 1 so that every _maxColumns-th button ends a row: with 6
            // columns, the 6th, 12th and so on send the next button to a new row at the left
            // margin.
            for (int i = _minIndex, j = 1; i < _maxIndex; ++i, ++j)
            {
                if (GUI.Button(new Rect(xPos, yPos, itemWidth, itemHeight), _currentList[i] as string))
                {
                    OnButtonClicked(i);
                }

                if (j % _maxColumns == 0)
                {
                    yPos += itemHeight + _spaceBetweenButtonsVertical;
                    xPos = _xPos + _marginHorizontal;
                }
                else
                {
                    xPos += itemWidth + _spaceBetweenButtonsHorizontal;
                }
            }

            UpdateControlButtons();
        }

        yPos = _yPos + _height - _heightPlus - _marginVertical;
        
        UpdateDepth();

        // Mirrors the global debug mode so that a change made elsewhere shows on the button label.
        if (_debugOn != GameParams.GetDebugMode())
        {
            _debugOn = GameParams.GetDebugMode();
        }

        if (GUI.Button(new Rect(xPos + _width - _widthPlus - 2 * _marginHorizontal, yPos, itemWidth, itemHeight), "DEBUG " + _debugOn.ToString().ToUpper()))
        {
            GameParams.SetDebugMode(!_debugOn);
        }
        
        // Exit resets paging, hides the menu and calls QuestManager.ResumeMissionQuest.
        if (GUI.Button(new Rect(xPos + _width - _widthPlus * 3 - 4 * _marginHorizontal, yPos, itemWidth, itemHeight), "Sortir"))
        {
            _minIndex = 0;
            _show = false;

            QuestManager.ResumeMissionQuest();
        }

        // The FPS toggle exists only in debug mode; turning debug off hides the counter but keeps
        // _showFPS as it was.
        if (GameParams.GetDebugMode())
        {
            if (GUI.Button(new Rect(xPos + _width - _widthPlus * 5.4f - 2 * _marginHorizontal, yPos, itemWidth, itemHeight), "FPS"))
            {
                _showFPS = !_showFPS;
            }

            if (_showFPS)
            {
                GUIStyle textStyle2 = new GUIStyle();
                Vector2 textSize2 = textStyle2.CalcSize(new GUIContent("FPS : " + _width));
                textStyle2.normal.textColor = Color.white;
                GUI.Label(new Rect(Screen.width - 200 - 3 * textSize2.x, Screen.height - 100, 100, 50), "FPS: " + lastFPS, textStyle2);
            }
        }
    }

    /// <summary>
    /// Counts frames and, once a second of real time has passed, keeps the count in lastFPS.
    /// realtimeSinceStartup is not affected by Time.timeScale, so the count holds when play is
    /// slowed.
    /// </summary>
    void Update()
    {
        ++fps;
        if (Time.realtimeSinceStartup - timeA >= 1 )
        {
            lastFPS = fps;
            fps = 0;
            timeA = Time.realtimeSinceStartup;
        }

        // The back-quote key shows or hides the menu; the popup keeps drawing either way.
        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            _show = !_show;
        }
    }

    /// <summary>
    /// Shows the message on screen; it rises from a third of the height to a fifth, then clears.
    /// </summary>
    public static void ShowDebugPopup(string message)
    {
        sMessagePopup = message;
        // Integer division: on a 900-pixel screen the popup starts at y 300.
        sPopupYPos = Screen.height / 3;
    }

    /// <summary>
    /// Logs a command's result and shows it on screen.
    /// </summary>
    public static void LogMessage(string message)
    {
        debug.Log(message);
        ShowDebugPopup(message);
    }
}
