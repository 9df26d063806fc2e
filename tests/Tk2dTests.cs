/*
 * Tests two tk2d helpers. tk2dFader fades a sprite held by another object, snaps to its target on
 * StopFade, and goes back to the original alpha on Reset. tk2dHelper builds a sprite collection
 * from a PNG file and returns null for an empty or missing file. The constructor resets EngineHost
 * before each test, since xUnit creates a new instance per test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class Tk2dTests {
    public Tk2dTests() {
        EngineHost.Reset();
    }

    [Fact]
    public void FaderFadesOverFramesSnapsOnStopAndResets() {
        var holder = new GameObject("label");
        tk2dSprite sprite = holder.AddComponent<tk2dSprite>();
        sprite.color = new Color(1f, 1f, 1f, 0.5f);
        tk2dFader fader = new GameObject("fader").AddComponent<tk2dFader>();
        // The fader acts on the sprite of the object named by tk2dScriptHolder, not on its own
        // object.
        fader.tk2dScriptHolder = holder;
        fader.alphaStep = 10f;
        float completedAt = -1f;
        fader.OnFadeCompleted += a => completedAt = a;
        // One frame runs before any fade. The sprite's alpha of 0.5 at this point is what Reset
        // later restores.
        EngineHost.RunFrame();

        // The fade-in goes from 0.5 to 1. Three frames leave it partway, and thirteen finish it,
        // reporting 1 and marking the fader Completed.
        fader.StartFadeIn();
        Assert.True(fader.isFading);
        EngineHost.RunFrames(3);
        Assert.InRange(sprite.color.a, 0.55f, 0.95f);
        EngineHost.RunFrames(10);
        Assert.Equal(1f, sprite.color.a);
        Assert.Equal(1f, completedAt);
        Assert.True(fader.Completed);
        Assert.False(fader.isFading);

        fader.StartFadeOut();
        EngineHost.RunFrames(2);
        Assert.InRange(sprite.color.a, 0.5f, 0.95f);
        // StopFade snaps the fade-out to its target of 0, and later frames leave it there.
        fader.StopFade();
        Assert.Equal(0f, sprite.color.a);
        EngineHost.RunFrames(3);
        Assert.Equal(0f, sprite.color.a);

        fader.Reset();
        Assert.Equal(0.5f, sprite.color.a);
        Assert.False(fader.Completed);

        // A reset during a fade ends it.
        fader.StartFadeIn();
        // Resetting two frames into a fade-in cancels it. Ten more frames leave the alpha at 0.5,
        // and the fader stays not Completed.
        EngineHost.RunFrames(2);
        fader.Reset();
        EngineHost.RunFrames(10);
        Assert.Equal(0.5f, sprite.color.a);
        Assert.False(fader.Completed);
    }

    // A 2x1 PNG: one red and one green pixel.
    private const string TinyPng = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAYAAAD0In+KAAAADklEQVR4nGP4z8DwHwQBEPgD/U6VwW8AAAAASUVORK5CYII=";

    [Fact]
    public void HelperMakesCollectionFromPngAndNullForMissingOrEmptyFile() {
        // A unique temporary directory keeps the PNG and the empty file apart from other runs.
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string png = Path.Combine(dir, "shot.png");
        File.WriteAllBytes(png, Convert.FromBase64String(TinyPng));
        File.WriteAllBytes(Path.Combine(dir, "empty.png"), new byte[0]);

        // The 2 and 1 passed match the image's size. The collection holds a 2 by 1 texture whose
        // first anchor is (1, 0).
        tk2dSpriteCollectionData data = tk2dHelper.CreateTexturedSpriteCollectionData(png, 2, 1, false);
        Assert.NotNull(data);
        var texture = (Texture2D)data.textures[0];
        Assert.Equal(2, texture.width);
        Assert.Equal(1, texture.height);
        Assert.Equal(new Vector2(1, 0), data.anchors[0]);
        Assert.Null(tk2dHelper.CreateTexturedSpriteCollectionData(Path.Combine(dir, "empty.png"), 2, 1, false));
        Assert.Null(tk2dHelper.CreateTexturedSpriteCollectionData(Path.Combine(dir, "none.png"), 2, 1, false));
        Directory.Delete(dir, true);
    }
}
