/*
 * Draws a start-screen menu with immediate-mode GUI each frame, switching on estado. MAIN shows
 * three buttons that only change estado. SELECT shows mission panels whose launch buttons load
 * scene index 1, plus a back button to MAIN. CAMPAIGN and QUIT draw nothing. All positions are
 * recomputed on every OnGUI call from the current screen size.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Menu : MonoBehaviour
{
    public MenuState estado;
    public int butsizex;
    public int butsizey;

    public Menu()
    {
        estado = MenuState.MAIN;
        butsizex = 160;
        butsizey = 30;
    }

    public virtual void Update()
    {
    }

    public virtual void OnGUI()
    {
        int width = 200;
        int height = 300;

        // Places the main box 10% of the way across the spare width and centres it vertically. For
        // example, a 1000 by 600 screen gives posx = 800 * 0.1 = 80 and posy = 300 / 2 = 150.
        float posx = (Screen.width - width) * 0.1f;
        int posy = (Screen.height - height) / 2;

        if (estado == MenuState.MAIN)
        {
            GUI.Box(new Rect(posx, posy, width, height), "MENU PRINCIPAL");

            // Buttons sit 20 pixels in from the box edge and begin 30 below its top. Each step of
            // 40 leaves a 10-pixel gap between buttons 30 pixels high.
            posx += 20;
            posy += 30;
            width = 160;
            height = 30;

            if (GUI.Button(new Rect(posx, posy, butsizex, butsizey), "NOVA CAMPANHA"))
            {
                estado = MenuState.CAMPAIGN;
            }

            posy += 40;

            if (GUI.Button(new Rect(posx, posy, butsizex, butsizey), "ESCOLHER MISSÃO"))
            {
                estado = MenuState.SELECT;
            }

            posy += 40;

            if (GUI.Button(new Rect(posx, posy, butsizex, butsizey), "SAIR"))
            {
                estado = MenuState.QUIT;
            }
        }
        else
        {
            if (estado == MenuState.CAMPAIGN)
            {
                return;
            }
            else if (estado == MenuState.SELECT)
            {
                width = 200;
                height = 20;
                posx = (Screen.width - width) * 0.1f;
                // The title starts 10% down the spare height. The cast truncates, so a 600-pixel
                // screen gives (600 - 20) * 0.1 = 58.
                posy = (int)((Screen.height - height) * 0.1f);

                GUI.Box(new Rect(posx, posy, width, height), "ESCOLHER MISSÃO");

                // Leaves 30 pixels between the title and the first mission panel.
                posy += 30 + height;

                width = 800;
                height = 150;

                GUI.Box(new Rect(posx, posy, width, height), "MISSÃO 1 : Campo de Treinamento");

                posy += 15;

                GUI.Label(new Rect(posx, posy, width, height), "Construa sua reputação e destrua seus inimigos.\n\nOBJETIVOS\n   - Use suas naves para matar todos!!!");

                posy += height;

                // After posy moves to 15 below the panel's bottom, subtracting 1.5 button heights
                // (45) puts the 30-pixel button flush with the bottom edge of the 150-pixel panel.
                if (GUI.Button(new Rect(posx, posy - butsizey * 1.5f, butsizex, butsizey), "Lançar missão"))
                {
					Application.LoadLevel(1);
                }

                // Starts the second panel 30 pixels below the first, counted from posy, which
                // already sits 15 below the first panel's bottom.
                posy += 30 + height;

                width = 800;
                height = 150;

                GUI.Box(new Rect(posx, posy, width, height), "MISSÃO 1 : Campo de Treinamento");

                posy += 15;

                GUI.Label(new Rect(posx, posy, width, height), "Construa sua reputação e destrua seus inimigos.\n\nOBJETIVOS\n   - Use suas naves para matar todos!!!");

                posy += height;

                if (GUI.Button(new Rect(posx, posy - butsizey * 1.5f, butsizex, butsizey), "Lançar missão"))
                {
					Application.LoadLevel(1);
                }
				
				// Drawn at the final posy, 15 pixels below the second panel's bottom edge.
				if(GUI.Button(new Rect(posx, posy, butsizex, butsizey), "VOLTAR"))
                {
                    estado = MenuState.MAIN;
                }
            }
            else if (estado == MenuState.QUIT)
            {
                
            }
        }
    }
}
