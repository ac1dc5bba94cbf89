/*
 * Builds the parental-gate popup by hand from game objects and checks how it behaves, driving
 * frames and time through UnityHost. BuildGate wires every field inside a Build scope, steps one
 * frame, then opens the popup in the SelectFood state. Shown reads which food sprite sits in each
 * of the three slots, and Named finds the slot whose food the board text names. Each test then
 * presses or releases slots through OnTouched and advances time with UnityHost.Run. It asserts on
 * the progress bar's fill, the popup's visibility and which sound played.
 */
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ParentalGateTests
{
    // No scene holds the gate: its objects as an inspector would wire them, the popup closed.
    static KidsLockPopupCtrl BuildGate()
    {
        UnityHost.Reset();
        KidsLockPopupCtrl gate;
        using (UnityHost.Build())
        {
            Transform canvas = Kit.Canvas();
            gate = new GameObject("KidsLockPopup").AddComponent<KidsLockPopupCtrl>();
            GameObject main = Kit.Ui("PanelMain", canvas, 0, 0, 800, 600);
            gate.panelMain = main;
            gate.panelSub = new GameObject[0];
            gate.textBoard = Kit.TextUi<Text>("TextBoard", main.transform, "", 0, 200);
            gate.textSubBoard = Kit.TextUi<Text>("TextSubBoard", main.transform, "", 0, 150);
            // Slot index follows array order, at x -250, 0 and 250; OnTouched takes this same
            // index.
            gate.objSelect = new[] { Kit.Ui("Select_0", main.transform, -250), Kit.Ui("Select_1", main.transform), Kit.Ui("Select_2", main.transform, 250) };
            gate.selectImages = Kit.Sprites("Food_", 24);
            // The gap for sprite i is i itself, so a slot's anchored y equals its sprite number,
            // which the first test checks.
            gate.selectImages_GapY = Enumerable.Range(0, 24).Select(i => (float)i).ToArray();
            gate.panelProgress = Kit.Ui("PanelProgress", main.transform, 0, -200, 400, 40);
            gate.changeBar = Kit.Ui("ChangeBar", gate.panelProgress.transform, 0, 0, 400, 40).GetComponent<Image>();
            gate.sndRight = Kit.Sound("SndRight", gate.transform);
            gate.sndWrong = Kit.Sound("SndWrong", gate.transform);
            // A one-second hold, so about half a second of holding should leave the bar near half
            // full.
            gate.touchSelect_WaitTime = 1f;
            // The panel starts closed, so its being active afterwards shows that ActivePopup
            // opened it.
            main.SetActive(false);
        }
        UnityHost.Step();
        gate.ActivePopup(KidsLockPopupCtrl.KIDSLOCK_STATE.SelectFood);
        return gate;
    }

    static int[] Shown(KidsLockPopupCtrl gate)
    {
        // Substring(5) drops the five-character "Food_" prefix, so a sprite named "Food_13" reads
        // as 13.
        return gate.objSelect.Select(o => int.Parse(o.GetComponent<Image>().sprite.name.Substring(5))).ToArray();
    }

    // The slot whose food the board names.
    static int Named(KidsLockPopupCtrl gate)
    {
        int[] shown = Shown(gate);
        // The board text must start with the food's name and a space; Single fails the test unless
        // exactly one slot matches.
        return Enumerable.Range(0, shown.Length).Single(i => gate.textBoard.text.StartsWith(gate.selectNames[shown[i]] + " "));
    }

    [Fact]
    public void HoldingTheNamedFoodFillsTheBarInUnscaledTimeAndClosesThePopup()
    {
        KidsLockPopupCtrl gate = BuildGate();
        Assert.True(gate.panelMain.activeSelf);
        int[] shown = Shown(gate);
        Assert.Equal(3, shown.Distinct().Count());
        // Dividing by 8 splits the 24 sprites into three groups, so 9, 12 and 15 all give 1: the
        // three foods share a group.
        Assert.Single(shown.Select(i => i / 8).Distinct());
        for (int i = 0; i < 3; i++)
            Assert.Equal(shown[i], gate.objSelect[i].GetComponent<RectTransform>().anchoredPosition.y);
        int right = Named(gate);

        // With a zero time scale, scaled deltaTime is 0, so any fill at all must come from
        // unscaled time.
        Time.timeScale = 0;                                  // the game paused
        gate.OnTouched(right, true, true);
        UnityHost.Run(0.5f);
        Assert.InRange(gate.changeBar.fillAmount, 0.4f, 0.6f);
        Assert.True(gate.panelMain.activeSelf);
        // 0.5 + 0.55 = 1.05 s passes the 1 s wait time, so the bar completes and the popup closes.
        UnityHost.Run(0.55f);
        Assert.False(gate.panelMain.activeSelf);
        Assert.Equal(1f, gate.changeBar.fillAmount);
        Assert.Single(gate.sndRight.played);
        Assert.Empty(gate.sndWrong.played);
    }

    [Fact]
    public void EarlyReleaseStopsTheBarAndAWrongFoodResetsIt()
    {
        KidsLockPopupCtrl gate = BuildGate();
        int right = Named(gate);
        gate.OnTouched(right, true, true);
        UnityHost.Run(0.5f);
        gate.OnTouched(right, false, true);
        float fill = gate.changeBar.fillAmount;
        Assert.True(fill > 0.4f);
        UnityHost.Run(1f);
        // The bar keeps its fill after release and does not drain or keep filling.
        Assert.Equal(fill, gate.changeBar.fillAmount);
        Assert.True(gate.panelMain.activeSelf);

        gate.OnTouched(right, true, true);
        UnityHost.Run(0.5f);
        // Any slot other than the named one, for example right = 2 gives 0.
        gate.OnTouched((right + 1) % 3, true, true);
        Assert.Single(gate.sndWrong.played);
        Assert.Equal(0f, gate.changeBar.fillAmount);
        UnityHost.Run(1f);
        Assert.Equal(0f, gate.changeBar.fillAmount);
        Assert.True(gate.panelMain.activeSelf);
    }
}
