/*
 * Draws a titled box of buttons, one per prefab, and reports which one was clicked, or -1 if none
 * was. ShowMenu makes immediate-mode GUI calls, so it must be called from OnGUI.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIMenu
{
    public string title;

    public int x;

    public int y;

    public int width;

    public int height;

    public int but_width;

    public int but_height;

    public int buttons;

    public GUIMenu()
    {
        title = "default menu";
        x = 0;
        y = 0;
        width = 100;
        height = 100;
        but_width = 0;
        but_height = 0;
        buttons = 0;
    }

    public GUIMenu(string Dtitle, int Dx, int Dy, int Dwidth, int Dheight, int Dbut_width, int Dbut_height, int Dbuttons)
    {
        title = Dtitle;
        x = Dx;
        y = Dy;
        width = Dwidth;
        height = Dheight;
        but_width = Dbut_width;
        but_height = Dbut_height;
        buttons = Dbuttons;
    }

    public virtual int ShowMenu(GameObject[] obj)
    {
        // The box is 40 pixels taller than the layout area, and the area starts 30 pixels down,
        // which leaves room for the title.
        GUI.Box(new Rect(x, y, width, height + 40), title);
        GUILayout.BeginArea(new Rect(x, y + 30, width, height));
        GUILayout.BeginVertical(new GUILayoutOption[0]);
        int selected = -1;
        for (var i = 0; i < buttons; i++)
        {
            // Reads the first buttons entries of obj, and each of them needs a Tower component.
            // That component's cost becomes the hover tooltip, which is shown in the box below the
            // buttons.
            if (GUILayout.Button(new GUIContent(obj[i].name, ((Tower)obj[i].GetComponent(typeof(Tower))).cost.ToString()), new GUILayoutOption[0]))
            {
                selected = i;
                break;
            }
        }
        GUILayout.Box(GUI.tooltip, new GUILayoutOption[0]);
        GUILayout.EndVertical();
        GUILayout.EndArea();
        return selected;
    }
}
