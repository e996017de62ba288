/*
 * Drives the main menu by clicking controls by their text, then checks the menu's state, the
 * controls drawn and the turning menu ship.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MissionsAreListedVoltarGoesBackAndLaunchLoadsTheGame()
    {
        Run("click ESCOLHER MISSÃO");
        // The first mission's text is expected on two controls at once.
        Assert.Equal(2, GUI.controls.Count(c => c.text == "MISSÃO 1 : Campo de Treinamento"));
        Run("click VOLTAR");
        Assert.NotNull(Control("MENU PRINCIPAL"));
        Run("click ESCOLHER MISSÃO", "click Lançar missão", "frames 1");
        Assert.NotNull(GameObject.Find("Allmighty"));
        Assert.NotNull(Control("Escolha Dificuldade"));
    }

    [Fact]
    public void NovaCampanhaAndSairLeaveTheMainMenu()
    {
        var menu = GameObject.Find("Menu").GetComponent<Menu>();
        Run("click NOVA CAMPANHA");
        Assert.Equal(MenuState.CAMPAIGN, menu.estado);
        Assert.Empty(GUI.controls);
        menu.estado = MenuState.MAIN;
        // The click left no controls, so one frame is run to draw the main menu again before SAIR
        // can be clicked.
        Run("frames 1", "click SAIR");
        Assert.Equal(MenuState.QUIT, menu.estado);
    }

    [Fact]
    public void MenuShipTurns()
    {
        var ship = GameObject.Find("MenuShip").transform;
        Run("frames 100");
        // The expected angle is 101 turns of 0.3 degrees, one more than the frames run here, which
        // is 30.3 compared to two decimals.
        Assert.Equal(0.3f * 101, ship.eulerAngles.y, 2);
    }
}
