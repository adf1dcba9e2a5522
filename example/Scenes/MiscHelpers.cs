// The small helpers together: a black overlay that fades itself out (uifadeself), the arrow-key state
// (KeyBoardCtrl), the NPC list reader (TestReadXml), testscript, a Ferr2D terrain that PolygonAttach
// reshapes, the MD5 logger, and a duck with Properties that the user moves through EA.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds and plays "helpers": one object per helper, then logs what each does.
    /// </summary>
    static class MiscHelperScenes
    {
        [Scene("helpers")]
        static void Helpers()
        {
            Build.Camera();
            GameObject fade = Build.Ui("fade", Build.Ui("Canvas"));
            fade.AddComponent<Image>();
            fade.AddComponent<uifadeself>();
            Build.Obj("keyboard").AddComponent<KeyBoardCtrl>();
            Build.Obj("npcList").AddComponent<TestReadXml>();
            Build.Obj("test").AddComponent<testscript>();
            GameObject terrain = Build.Obj("terrain", null, 3, -4);
            // The path has only three points. PolygonAttach may reshape it, and Play prints it
            // later.
            terrain.AddComponent<Ferr2D_Path>().pathVerts.AddRange(new[] { new Vector2(-10, 0), new Vector2(10, 0), new Vector2(10, -3) });
            terrain.AddComponent<Ferr2DT_PathTerrain>();
            terrain.AddComponent<PolygonAttach>();
            Build.Obj("md5").AddComponent<MD5>();
            GameObject duck = Build.Sprite("duck", 2, 1.5f);
            duck.AddComponent<Rigidbody2D>();
            // tagObj is read back later through EA.G1_GetTag.
            duck.AddComponent<Properties>().tagObj = "player";
        }

        static void Say(string s) { Console.WriteLine(s); }

        /// <summary>
        /// Reads a non-public instance field by reflection. A missing field makes GetField return
        /// null, so GetValue throws. A null value prints as an empty string.
        /// </summary>
        static string Private(Component c, string field)
        {
            return "" + c.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
        }

        [Play("helpers")]
        static void PlayHelpers()
        {
            GameObject fade = GameObject.Find("Canvas/fade");
            for (int f = 1; f <= 150; f++)
            {
                Host.Frame();
                // Samples neighbouring frames (15/16 and 135/136) as well as spaced ones, to show
                // where alpha and scale change.
                if (f == 1 || f == 15 || f == 16 || f == 60 || f == 120 || f == 135 || f == 136)
                    Say("fade frame " + f + ": alpha=" + fade.GetComponent<Image>().color.a.ToString("0.###") + " scale=" + fade.transform.localScale.x);
            }

            KeyBoardCtrl kb = GameObject.Find("keyboard").GetComponent<KeyBoardCtrl>();
            Action<string> keys = s => Say(s + ": right=" + kb.key[KeyCode.RightArrow] + " left=" + kb.key[KeyCode.LeftArrow] + " (keys tracked: " + kb.key.Count + ")");
            Host.Press(KeyCode.RightArrow); Host.Frame(); keys("press Right");
            // Space is pressed as well; the tracked-key count shows whether it enters kb.key.
            Host.Press(KeyCode.LeftArrow); Host.Press(KeyCode.Space); Host.Frame(); keys("press Left and Space");
            Host.Release(KeyCode.RightArrow); Host.Frame(); keys("release Right");
            Host.Release(KeyCode.LeftArrow); Host.Release(KeyCode.Space); Host.Frame(); keys("release Left and Space");

            TestReadXml xml = GameObject.Find("npcList").GetComponent<TestReadXml>();
            Say("information.xml read: npcName=" + Private(xml, "npcName") + " npcType=" + Private(xml, "npcType"));
            Say("terrain path: " + string.Join(" ", GameObject.Find("terrain").GetComponent<Ferr2D_Path>().pathVerts));
            Say("Md5Sum(\"duck\")=" + MD5.Md5Sum("duck") + "  Md5Sum(\"\")=" + MD5.Md5Sum(""));

            GameObject duck = GameObject.Find("duck");
            Say(EA.G1_HelloWorld() + ", duck tag=" + EA.G1_GetTag(duck) + " size=" + EA.G0_getSize(duck));
            // Sets the speed to 3 right and 1 down; the position 60 frames later shows the move.
            EA.G0_setSpeedX(duck, 3);
            EA.G0_setSpeedY(duck, -1);
            Host.Frames(60);
            Say("after 1 s at speed " + EA.G0_getSpeed(duck) + ": position " + EA.G0_getPosition(duck));
            EA.G0_setPosition(duck, -2, 1);
            // Two rotations in a row; the printed angle shows whether the second replaces or adds
            // to the first.
            EA.G0_setRotation(duck, 30);
            EA.G0_setRotation(duck, 15);
            EA.G0_setColor(duck, 1, 0.8f, 0, 1);
            EA.G0_setAlpha(duck, 0.5f);
            Say("moved to " + EA.G0_getPosition(duck) + " z=" + duck.transform.position.z + ", rotated " + duck.transform.eulerAngles.z
                + ", colour " + duck.GetComponent<SpriteRenderer>().color);
            // The line through (0,1) and (4,9) has slope 2, which gives y 5 at x 2. The vertical
            // line through x 3 has no finite slope.
            Say("line (0,1)-(4,9) at x=2: " + EA.G0_FindLinear(0, 1, 4, 9, 2) + "; vertical line (3,0)-(3,5) at x=3: " + EA.G0_FindLinear(3, 0, 3, 5, 3));
        }
    }
}
