/*
 * Steps through the platform's filter names with previous and next buttons, wrapping at both ends.
 * Each choice goes to PlantformInteractions, and a label shows its name and position in the list.
 * A third button toggles the lomo effect.
 */
using UnityEngine;

public class testFilter : MonoBehaviour {

	private int min;
	private int max = 14;
	/// <summary>
	/// Starting at −1 makes the first Next select index 0 and the first Previous wrap to the last
	/// filter.
	/// </summary>
	private int current = -1;
	private GameObject theCamera;
	public string[] filterNames;
	private bool isOpenlomo;
	// Use this for initialization
	void Start () {
		UIEventListener.Get (GameObject.Find ("btn_previous")).onClick = OnClick_Previous;
		UIEventListener.Get (GameObject.Find ("btn_next")).onClick = OnClick_Next;
		UIEventListener.Get (GameObject.Find ("Btn_lomo")).onClick = OnClick_lomo;
		filterNames = PlantformInteractions.GetInstance.GetAllFilterNames();
		max = filterNames.Length-1;
	}

	public void OnClick_lomo(GameObject btn){
		PlantformInteractions.GetInstance.OnClickTabBtn("滤镜");
		isOpenlomo = !isOpenlomo;
		// bool.ToString sends "True" or "False".
		PlantformInteractions.GetInstance.OnClickLomo(isOpenlomo.ToString());

	}

	public void OnClick_Previous(GameObject btn){
		PlantformInteractions.GetInstance.OnClickTabBtn("滤镜");
		current--;
		if (current < min) {
			current = max;		
		}
		PlantformInteractions.GetInstance.OnSelectFilter(filterNames[current]);
		// With three filters and current 0, the label shows the name, a line break, then 1/3.
		GameObject.Find("Label_filterInfo").GetComponent<UILabel>().text = filterNames[current]+" \n "+(current+1).ToString()+"/"+(max+1).ToString();
	}

	public void OnClick_Next(GameObject btn){
		PlantformInteractions.GetInstance.OnClickTabBtn("滤镜");
		current++;
		if (current > max) {
			current = min;		
		}
		PlantformInteractions.GetInstance.OnSelectFilter(filterNames[current]);
		GameObject.Find("Label_filterInfo").GetComponent<UILabel>().text = filterNames[current]+" \n "+(current+1).ToString()+"/"+(max+1).ToString();
	}
	public void OnSliderChangeIntensity(float value){
		PlantformInteractions.GetInstance.OnFilterSliderChange(value.ToString());
	}
	// Update is called once per frame
	void Update () {
	
	}
}
