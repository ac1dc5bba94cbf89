/*
 * Runs the first scene through the logo into Main, then checks the CSV reader. The logo test
 * samples the title's scale and the train's position at fixed times. It then steps frames while
 * the active scene is still "Logo", recording the FadeOut image's alpha, and finally checks that
 * Main opens on its home panel. The CSV test reads a resource whose rows have uneven column
 * counts.
 */
using System.Collections.Generic;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void LogoPulsesTitleBringsTrainFadesAndOpensMainAtHome()
    {
        Scenes.Open(Scenes.First);
        GameObject title = UnityHost.FindAny("Title");
        GameObject train = UnityHost.FindAny("Train");
        var appear = train.GetComponent<AppearUIObject>();

        UnityHost.Run(0.5f);
        Assert.True(title.transform.localScale.x > 1.15f);           // first leg of the pulse
        // The train stays one screen width off the left edge while it waits.
        Assert.Equal(-Screen.width, train.transform.localPosition.x); // the train waits delayTime_Train
        UnityHost.Run(1.0f);
        Assert.True(title.transform.localScale.x > 1.15f);           // EndScaleTitle chained the second pulse
        Assert.True(train.transform.localPosition.x > -Screen.width);
        Assert.False(appear.isAbleToTouch);

        float alpha = 0;
        // The 600-frame cap ends the loop if the scene never changes, so the assertions below fail
        // rather than hang.
        for (int i = 0; i < 600 && SceneManager.GetActiveScene().name == "Logo"; i++)
        {
            UnityHost.Step();
            if (UnityHost.FindAny("FadeOut") != null) alpha = UnityHost.FindAny("FadeOut").GetComponent<Image>().color.a;
            // Sixty frames in, the pulsing is expected to have stopped with the title back at its
            // normal scale.
            if (i == 60) Assert.Equal(Vector3.one, title.transform.localScale);
        }

        Assert.True(alpha > 0.95f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        // The default of -1 tells a missing key apart from a stored 0.
        Assert.Equal(0, PlayerPrefs.GetInt("MainButtonType", -1));
        UnityHost.Step();
        Assert.True(UnityHost.FindAny("Panel_Home").activeSelf);
        Assert.False(UnityHost.FindAny("Panel_Trace").activeSelf);
    }

    [Fact]
    public void CsvKeepsEveryRowAndEmptyCellsOfUnevenColumns()
    {
        UnityHost.Reset();
        List<Dictionary<string, object>> rows = CSVParser.Read("uneven_columns");

        Assert.Equal(4, rows.Count);
        Assert.Equal("first", rows[0]["name"]);
        Assert.Equal("", rows[0]["note"]);
        Assert.Equal("", rows[1]["count"]);
        Assert.Equal("two", rows[1]["note"]);
        Assert.Equal("3", rows[2]["count"].ToString());
        Assert.Equal("", rows[3]["count"]);
        // A missing resource yields an empty list, neither null nor an exception.
        Assert.Empty(CSVParser.Read("no_such_file"));
    }
}
