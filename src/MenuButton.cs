/*
 * Opens the linked Menu if to is set, otherwise closes it if back is set, passing stopTime.
 */
using UnityEngine;

public class MenuButton : ButtonClass
{
	public Menu Menu;

	public bool to;
	public bool back;
	public bool stopTime;
	public override void DoButton()
	{
		if(to)
		{
			Menu.GoToMenu(stopTime);
		}
		else if (back)
		{
			Menu.BackFromMenu(stopTime);
		}
	}
}
