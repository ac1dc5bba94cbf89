// The logo scene: the title pulses, the train slides in and bounces, the screen fades to black
// and LogoControl moves on to Main.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class LogoScene
    {
        public static void Build()
        {
            Transform canvas = Kit.Canvas();
            Kit.EventSystem();
            Kit.Ui("Background", canvas, 0, 0, Screen.width, Screen.height);
            GameObject title = Kit.Ui("Title", canvas, 0, 150, 600, 200);

            // The train starts one screen width left of centre, off screen, at the same height as
            // its arrival point (0, -150), so it moves only along x.
            GameObject train = Kit.Ui("Train", canvas, -Screen.width, -150, 500, 200);
            var appear = train.AddComponent<AppearUIObject>();
            appear.axisType = "x";
            appear.gapMove = 40;
            appear.posArrival = new Vector3(0, -150, 0);
            appear.shakeGapRate = 0.1f;
            appear.shakeCount = 1;
            appear.isActiveAwake = false;
            appear.sndAppear = Kit.Sound("SndTrain", train.transform);

            GameObject fade = Kit.Ui("FadeOut", canvas, 0, 0, Screen.width, Screen.height);
            // Black at alpha 0, so the fade cover is invisible until its alpha is raised, and it
            // is no pointer target.
            fade.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            fade.GetComponent<Image>().raycastTarget = false;

            var logo = new GameObject("LogoControl").AddComponent<LogoControl>();
            logo.objTrain = train;
            logo.objTitle = title;
            // The jingle is a 2-second clip, longer than the 0.5 s default of the other sounds.
            logo.sndDaldalHangul = Kit.Sound("SndJingle", logo.transform, 2f);
            logo.scaleTime_Title = 1;
            logo.scaleTitle = new Vector3(1.2f, 1.2f, 1);
            logo.maxCount_Title = 2;
            logo.delayTime_Train = 1;
            logo.objFadeOut = fade;
            logo.gapColorAlpha = 0.02f;

            // The loading cover is built last, so it is the canvas's last child.
            Kit.Loading(canvas);
        }
    }
}
