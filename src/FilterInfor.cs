/*
 * Switches a colour-grading effect between lookup textures loaded by name, and exposes a static
 * instance to other code. Awake builds the name list, turns the effect off and hides the lomo
 * widget. ChangeFilter loads FilterImage/<name> from Resources, and the names none and None
 * disable the effect. ManageFilter hides and restores the chosen filter through _storeFilter, and
 * the strength slider sets the effect's blend amount.
 */
using UnityEngine;

public class FilterInfor : MonoBehaviour {

    public string[] filters;

    private static FilterInfor _filterInfor;


    public string _currentFilter="None";

    public string _storeFilter= "None";

    //特效


    AmplifyColorEffect _amplifyColor;

    GameObject lomo;



    public static FilterInfor GetInstance
    {
        get
        {
            return _filterInfor;
        }
    }


    void Awake()
    {
        _filterInfor = this;

        // Index 0 is none, so ChangeFilterByIndex(0) turns the effect off.
        string filterNames = "none|90s Action NY|Active Purple|Blockbuster 14|Blockbuster 7|Blue Contrast|Chocolatier|Cold_L|Corrupted Purple|DayNight|Desaturate|End Game|K23_A|Low Contrast Shadows|Max 2|Old Film|Old Film 2|Raptor Hunt|Red Dawn|Robot Action|Setting Sun|Simple Film|Stock 14|Vibrance|Vibrance_D|Vintage 10|Vintage 5|Warm_H";
        filters = filterNames.Split(new char[]{ '|'});

        _amplifyColor = GetComponent<AmplifyColorEffect>();
        _amplifyColor.enabled = false;
        // Looked up once by name. GameObject.Find only returns an active object.
        lomo = GameObject.Find("lomo");
        LomoSwitch(false);

    }
    void OnEnable()
    {
    }
    void OnDisable()
    {
    }
    private void HandleCaptureShow()
    {
        ManageFilter(true);
    }
    private void HandleCaptureHide()
    {
        ManageFilter(false);
    }

    /// <summary>
    /// Hiding twice without a show in between stores None, so the later show restores no filter.
    /// </summary>
    public void ManageFilter(bool on)
    {
        if (on)
        {
            ChangeFilter(_storeFilter);
        }
        else
        {
            _storeFilter = _currentFilter;
            ChangeFilter("None");
        }
    }
    //修改滤镜
    public void ChangeFilter(string filterName)
    {
        if (_amplifyColor == null)
        {
            return;
        }

        // Stored before loading, so a failed load keeps the name while LutTexture is null. Hiding
        // through ManageFilter(false) leaves _currentFilter as "None" and the name in _storeFilter.
        _currentFilter = filterName;

        if (filterName.Equals("none") || filterName.Equals("None"))
        {
            _currentFilter = "None";
            _amplifyColor.LutTexture = null;


            _amplifyColor.enabled = false;

            return;

        }

        _amplifyColor.enabled = true;


        Texture filter;


        filter = Resources.Load("FilterImage/" + filterName) as Texture;


        if (filter == null)
        {
            _amplifyColor.LutTexture = null;
            Debug.LogError("load filter error:  FilterImage/" + filterName);
            return;
        }
		
        _amplifyColor.LutTexture = filter;
        Resources.UnloadUnusedAssets();

    }

    /// <summary>
    /// Out-of-range indices are ignored.
    /// </summary>
    public void ChangeFilterByIndex(int index)
    {
        if (index >= 0&& index < filters.Length)
        {
            ChangeFilter(filters[index]);
        }

    }
    public void OnFilterStrengthSliderValueChanged(float _value)
    {
        if (_amplifyColor == null)
        {
            return;
        }

        // The slider can re-enable the effect while a filter other than none is still current.
        if (_amplifyColor.enabled == false)
        {
            if (_currentFilter.Equals("none") || _currentFilter.Equals("None"))
            {
                _amplifyColor.enabled = false;

            }
            else
            {
                _amplifyColor.enabled = true;
            }
        }

        // A slider value of 0.8 gives a BlendAmount of 0.2.
        _amplifyColor.BlendAmount = 1 - _value;
    }
    public void DeleteFilterComponent()
    {
        if (_amplifyColor != null)
        {
            Destroy(_amplifyColor);
        }

    }



    //lomo开关
    public void LomoSwitch(bool isOpen)
    {
        lomo.GetComponent<UIWidget>().enabled = isOpen;
    }


    public string[] GetFilters
    {
        get { return filters; }
    }

}
