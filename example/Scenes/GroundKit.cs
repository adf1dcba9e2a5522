// Shared parts of the ground and water minigame scenes: the duck picture, the HUD, coins, and the physics
// the engine stand-in leaves to the host (gravity, and a body coming to rest where it lands).
using System;
using UnityEngine;

namespace Example
{
    public static class GroundKit
    {
        /// <summary>The duck picture DuckSpriteAnimationControl drives: an Animator and the wing and eye parts.</summary>
        public static GameObject Duck(string name, GameObject parent = null, float x = 0, float y = 0)
        {
            GameObject d = Build.Sprite(name, 1, 1, parent, x, y);
            d.AddComponent<Animator>();
            DuckSpriteAnimationControl a = d.AddComponent<DuckSpriteAnimationControl>();
            a.wing = Build.Obj("wing", d);
            a.eyeFront = Build.Obj("eyeFront", d);
            a.eyeBack = Build.Obj("eyeBack", d);
            a.eyeClose = Build.Obj("eyeClose", d);
            a.eyeHurt = Build.Obj("eyeHurt", d);
            return d;
        }

        /// <summary>The minigame HUD (the flying ones' too); the duck is the one chosen on the select screen (slot 0 when none was).</summary>
        public static void Hud()
        {
            if (AccessData.currentsave == null) AccessData.currentsave = "0";
            GameObject canvas = Build.Ui("HUD");
            MinigameInformationUI ui = canvas.AddComponent<MinigameInformationUI>();
            ui.scoreText = Build.Text("HUD Score", canvas);
            ui.coinText = Build.Text("HUD Coin", canvas);
        }

        public static void Coin(GameObject go)
        {
            go.AddComponent<CircleCollider2D>().isTrigger = true;
            go.AddComponent<CoinReuse>();
        }

        /// <summary>A part of a prefab (outside the scene) under parent, with a blank sprite when w > 0.</summary>
        public static GameObject Part(string name, GameObject parent, float w = 0, float h = 0, float x = 0, float y = 0)
        {
            GameObject go = Host.Prefab(name);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            if (w > 0) go.AddComponent<SpriteRenderer>().sprite = new Sprite(name, w, h);
            return go;
        }

        public static Rigidbody2D Body(GameObject go) { return go.GetComponent<Rigidbody2D>(); }

        /// <summary>One frame of gravity on a falling body.</summary>
        public static void Fall(GameObject go) { Body(go).velocity += new Vector2(0, -9.81f * Body(go).gravityScale * Time.deltaTime); }

        /// <summary>The body comes to rest on the surface at top (its radius 0.5 above) and both get the contact.</summary>
        public static void Land(GameObject body, GameObject ground, float top)
        {
            Vector3 p = body.transform.position;
            body.transform.position = new Vector3(p.x, top + 0.5f, p.z);
            Body(body).velocity = new Vector2(Body(body).velocity.x, 0);
            Host.Collide(body, ground);
        }

        /// <summary>A key pressed for one frame.</summary>
        public static void Key(KeyCode k) { Host.Press(k); Host.Frame(); Host.Release(k); }

        public static void Say(string what) { Console.WriteLine("t=" + Time.time.ToString("0.00") + " " + what); }
        public static string F(float v) { return v.ToString("0.##"); }

        public static void SayEnd()
        {
            AccessData.typeEXP t = AccessData.lastAddExp;
            Say("scene now " + Application.loadedLevelName + "; " + AccessData.typeToString(t) + " exp " + F(AccessData.oldExp) + " -> " + F(AccessData.getExp(t)));
        }
    }
}
