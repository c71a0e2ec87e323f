/*
 * Integer counter stored in PlayerPrefs under the name of sendingData, with the text label holding
 * the working value. Start loads the saved value, which is 0 when none exists, and each change
 * saves it and routes it. A saved value of 4 shows "4", and IncreaseValue makes it 5, then saves
 * and sends 5.
 */
using UnityEngine;
using DataTransfer;

public class UpdatedLabelBehaviour : MonoBehaviour, IDataSender
{	
	// Use this for initialization
	public DataType sendingData;
	UnityEngine.UI.Text _uiLabel;

	void Start () 
	{
		_uiLabel = GetComponent<UnityEngine.UI.Text>();
		_uiLabel.text = "" + PlayerPrefs.GetInt(sendingData.ToString());
		SendValue();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void IncreaseValue()
	{
		// The label text is the only working copy of the value; int.Parse throws if it is not an
		// integer.
		int value = int.Parse(_uiLabel.text);
		value++;
		_uiLabel.text = "" + value;
		SendValue();
	}

	public void DecreaseValue()
	{
		int value = int.Parse(_uiLabel.text);
		value--;
		_uiLabel.text = "" +value;
		SendValue();
	}
	
	void SendValue()
	{
		PlayerPrefs.SetInt(sendingData.ToString(), int.Parse(_uiLabel.text));
		DataRouter.SendData(sendingData, int.Parse(_uiLabel.text));
	}

}
