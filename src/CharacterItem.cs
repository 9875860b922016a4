/*
 * Holds one character's record as strings: series id, version, info and per-platform asset bundle
 * URLs, names in four languages, list image, expiry dates and access settings; SerieItem keeps
 * these in a list.
 */
using UnityEngine;

public class CharacterItem
{
    public string _character_id;
    public string _serie_id;
    public string _character_version;
    public string _character_info_xml_url;
    public string _character_ios_assetbunle_url;
    public string _character_android_assetbundle_url;
    public string _character_u3d_assetbundle_url;
    public string _character_name_cn;
    public string _character_name_zh;
    public string _character_name_en;
    public string _character_name_jp;
    public string _character_list_image_url;
    public string _character_expiry_start_date;
    public string _character_expiry_end_date;
    public string _character_if_offline;
    public string _character_access_region_type;
    public string _character_access_region;
    public string _character_exist;
}
