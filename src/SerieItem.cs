/*
 * Holds one series record as strings plus its list of CharacterItem entries. ShowSerieItemDetail
 * logs the id, Chinese name, the light, erase, filter and multiple flags, the stamp, bubble and
 * frame ids and the light preset, one per line.
 */
using UnityEngine;
using System.Collections.Generic;

public class SerieItem
{
    public string _serie_id;
    public string _serie_name_cn;
    public string _serie_name_zh;
    public string _serie_name_en;
    public string _serie_name_jp;
    public string _serie_list_image_url;
    public string _serie_inner_image_url;
    public string _serie_watermark_url;
    public string _serie_redirect_url;
    public string _serie_stamp_id;
    public string _serie_frame_id;
    public string _serie_bubble_id;
    public string _serie_expiry_start_date;
    public string _serie_expiry_end_date;
    public string _serie_if_offline;
    public string _serie_access_type;
    public string _serie_access_region;
    public string _serie_multiple_flag;
    public string _serie_light_flag;
    public string _serie_earse_flag;
    public string _serie_filter_flag;
    /// <summary>
    /// Stays null until assigned; nothing here creates the list.
    /// </summary>
    public List<CharacterItem> _serie_character_list;
    public string _lightPresetType;

    public void ShowSerieItemDetail()
    {
        // String concatenation prints a null field as empty text, so the log works even for a
        // partly filled record.
        Debug.Log("_serie_id = " + _serie_id + "\n_serie_name_cn = " + _serie_name_cn + "\n_serie_light_flag = " + _serie_light_flag + "\n_serie_earse_flag = " + _serie_earse_flag + "\n_serie_filter_flag = " + _serie_filter_flag + "\n_serie_multiple_flag = " + _serie_multiple_flag + "\n_serie_stamp_id = " + _serie_stamp_id + "\n_serie_bubble_id = " + _serie_bubble_id + "\n_serie_frame_id = " + _serie_frame_id + "\n_lightPresetType = " + _lightPresetType);
    }
}
