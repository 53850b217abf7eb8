/*
 * Sets up IconTuner once and paints a shared one-pixel half-transparent blue icon. The tests then
 * check the drawn pixel against values in the config file, and check that the lobby keeps the
 * sprite for Invalid difficulties but swaps it for others.
 */
#:package xunit.v3@3.2.2
#:project ../src/IconTuner.csproj
using Prototype;
using RoR2;
using RoR2.UI;
using UnityEngine;
using Xunit;

public class IconTunerTests
{
    private static readonly Sprite icon = Sprite.Create(new Texture2D(1, 1, TextureFormat.RGBA32, 1, false), new Rect(0, 0, 1, 1), default);

    static IconTunerTests()
    {
        new IconTuner().Awake();
        icon.texture.SetPixel(0, 0, new Color(0, 0, 1, 0.5f));
    }

    private static Color Draw() => new DifficultyDef(icon).GetIconSprite().texture.GetPixel(0, 0);

    [Fact]
    public void IconsTakeTheColorsOfTheConfigFile()
    {
        File.WriteAllText("BepInEx/config/icon.tuner.cfg", "[Color]\nHue = 540\nSaturation = 50\nValue = 0");
        Assert.Equal(new Color(0.5f, 0, 0, 0.5f), Draw());

        // With the file deleted the expected color changes again, so each Draw depends on the
        // config file present at that moment.
        File.Delete("BepInEx/config/icon.tuner.cfg");
        Assert.Equal(new Color(1, 0.7333336f, -0.6f, 0.5f), Draw());
    }

    [Fact]
    public void LobbyRecolorsAllButInvalidDifficulties()
    {
        var controller = new RuleChoiceController();

        controller.SetChoice(new RuleChoiceDef(icon, DifficultyIndex.Invalid));
        Assert.Same(icon, controller.image.sprite);

        controller.SetChoice(new RuleChoiceDef(icon, DifficultyIndex.Normal));
        Assert.NotSame(icon, controller.image.sprite);
    }
}
