/*
 * One stats row made of a title label and an amount label. BasicInit sets only the text and keeps
 * the prefab's styling, while Init also sets both colors and whether the amount is bold.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsItem : MonoBehaviour 
{
	public Text Title;
	public Text Amount;
	
	void Start () {}
	
	void Update () {}

	public void BasicInit(string title, string amount)
	{
		Title.text = title;
		Amount.text = amount;
	}

	public void Init(string title, Color titlecolor, string amount, Color amountcolor, bool isbold)
	{
		Title.text = title;
		Title.color = titlecolor;
		Amount.text = amount;
		Amount.color = amountcolor;
		Amount.fontStyle = isbold ? FontStyle.Bold : FontStyle.Normal;
	}
}
