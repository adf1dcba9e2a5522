/*
 * Starts the Preloader scene and steps frames, checking that its only GUI label climbs from 25% to
 * 100% and that duckMonitor then loads.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class LoadingTests
{
    [Fact]
    public void LoadingScreenLabelsItsProgressAndReachesDuckMonitor()
    {
        Game.Start("Preloader");
        Host.Frame();
        Assert.StartsWith("Loading 25%", Host.gui.Single());
        Host.Frames(3);
        Assert.StartsWith("Loading 100%", Host.gui.Single());
        Assert.Equal("duckMonitor", Application.loadedLevelName);
    }
}
