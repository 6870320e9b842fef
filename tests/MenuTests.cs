using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void J1_MenuStart_OpensPlayBall_SoundOnFirstRun()
    {
        var p = new Play();
        var outLines = p.Run("tap Menu/Start");
        Assert.Equal("screens: PlayBall", p.Screens);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Contains("sound tap_to_start", outLines);
        Assert.Contains("sound menubgSound", p.Session.Output);
    }
}
