/*
 * Sets up IconTuner, makes a one-pixel half-transparent blue icon, then prints that pixel as the
 * difficulty definition and the lobby choice image each return it.
 */
#:project ../src/IconTuner.csproj
using Prototype;
using RoR2;
using RoR2.UI;
using UnityEngine;

new IconTuner().Awake();
var icon = Sprite.Create(new Texture2D(1, 1, TextureFormat.RGBA32, 1, false), new Rect(0, 0, 1, 1), default);
icon.texture.SetPixel(0, 0, new Color(0, 0, 1, 0.5f));
Print(new DifficultyDef(icon).GetIconSprite());
var controller = new RuleChoiceController();
controller.SetChoice(new RuleChoiceDef(icon, DifficultyIndex.Normal));
Print(controller.image.sprite);

void Print(Sprite sprite) => Console.WriteLine(sprite.texture.GetPixel(0, 0));
