/*
 * Holds one sticker's settings and converts them to and from JSON with LitJson. The JSON
 * constructor starts from the field defaults and replaces a field only when its key yields a
 * non-empty string. CreateJson writes the public fields back out.
 */
using UnityEngine;
using System;
using LitJson;

[Serializable]
public class PasterData 
{

	public string sticker_url = string.Empty;
	public string sticker_type = "image";
	public string sticker_text = "Hello";
	public string sticker_text_font = "song";
	public string sticker_text_color = "255|255|255|255";
	public string sticker_text_size = "40";
	public string sticker_text_coordinates = "0|0|0.9|0.9";

	public PasterData(){
	}

	public PasterData(string _json)
	{
		try{

			JsonData jd = JsonMapper.ToObject(_json);

			string tempStr = string.Empty;

			// Reading stops at the first exception. Fields read before it keep their JSON values
			// and all later fields keep their defaults.
			tempStr = jd ["sticker_url"].ToString ();
			if (!tempStr.Equals (string.Empty)) {
				sticker_url = tempStr;
			}

			tempStr = jd ["sticker_type"].ToString ();
			if (!tempStr.Equals (string.Empty)) {
				sticker_type = tempStr;
			}

			tempStr = jd ["sticker_text"].ToString ();
			if (!tempStr.Equals (string.Empty)) {
				sticker_text = tempStr;
			}

			tempStr = jd ["sticker_text_font"].ToString ();
			if (!tempStr.Equals (string.Empty)) {
				sticker_text_font = tempStr;
			}

			tempStr = jd ["sticker_text_color"].ToString ();
			if (!tempStr.Equals (string.Empty)) {
				sticker_text_color = tempStr;
			}

			tempStr = jd ["sticker_text_size"].ToString ();
			if (!tempStr.Equals (string.Empty)) {
				sticker_text_size = tempStr;
			}

			tempStr = jd ["sticker_text_coordinates"].ToString ();
			if (!tempStr.Equals (string.Empty)) {
				sticker_text_coordinates = tempStr;
			}
		} catch {
			Debug.LogError ("PasterData read json failed");
		}
	}

	public string CreateJson()
	{
		return JsonMapper.ToJson (this);
	}
}
