/*
 * Shows debug text on screen. A single registered instance keeps the latest line logged under each
 * category, and every frame it writes all of them into its Text, one per line. Static Log calls
 * are dropped until Awake has registered the instance. When filtering is on with categories
 * listed, only those categories are stored. HUDFPS, added when showFps is set, feeds it an FPS
 * category.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Отображение отладчного хадера
/// </summary>
public class DebugHUD : MonoBehaviour
{
    #region Properties

    private Text _output;
    private static DebugHUD _instance;
    private Hashtable _debugCategories;
    public bool silent;
    public bool showFps = true;

    public bool filter;
    public string[] filterCategories;

    public bool keepActive = true;

    #endregion

    #region Public methods

    void Awake()
    {
        if (keepActive)
        {
            // With keepActive set, the HUD survives scene loads, so the one registered instance
            // goes on collecting logs across levels.
            DontDestroyOnLoad(gameObject);
        }

        _output = GetComponent<Text>();
        // Falls back to a Text on a child object when this object has none.
        if (!_output)
        {
            _output = GetComponentInChildren<Text>();
        }

        if (_output == null)
        {
            Debug.LogError("DebugHUD > GuiText component not found");
            gameObject.SetActive(false);
        }

        // With silent set, the text object and this component are destroyed before _instance is
        // assigned, so every later Log call returns early.
        if (silent)
        {
            //на релизном варианте - удаляем
            Destroy(_output.gameObject);
            Destroy(this);
            return;
        }

        if (showFps)
        {
            gameObject.AddComponent(typeof(HUDFPS));
        }

        _instance = this;
        _debugCategories = new Hashtable();
        _output.text = string.Empty;
    }

    public static void Log(string text)
    {
        if (_instance == null)
        {
            return;
        }

        Log("general", text);
    }

    public static void Log(string category, string text)
    {
        if (_instance == null)
        {
            return;
        }

        // When filter is on but filterCategories is empty, the else branch stores every category,
        // as if there were no filter.
        if (_instance.filter && _instance.filterCategories.Length > 0)
        {
            foreach (string _categoryWord in _instance.filterCategories)
            {
                if (_categoryWord == category)
                {
                    // Only the newest text per category is kept; a later Log with the same
                    // category overwrites it.
                    _instance._debugCategories[category] = text;
                    break;
                }
            }
        }
        else
        {
            _instance._debugCategories[category] = text;
        }
    }

    #endregion

    void Update()
    {
        string _output = string.Empty;

        // Hashtable values come out in no guaranteed order, so the category lines may appear in
        // any order.
        foreach (string _log in _instance._debugCategories.Values)
        {
            _output += _log + "\n";
        }

        _instance._output.text = _output;
    }
}
