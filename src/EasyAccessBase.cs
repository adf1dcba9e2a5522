/*
 * Static helpers that read or overwrite one part of a GameObject's Rigidbody2D velocity,
 * SpriteRenderer colour, or transform position or rotation, plus a straight-line interpolation
 * between two points. Each setter reads the current value, changes one field and writes the whole
 * struct back, because velocity, color and position come back as copies and editing the copy alone
 * would not reach the object. Every call looks the component up again with GetComponent, so the
 * target must carry that component.
 */
using UnityEngine;

public class EasyAccessBase {

    public static Vector2 G0_getSpeed(GameObject target)
    {
        return target.GetComponent<Rigidbody2D>().velocity;
    }

    public static void G0_setSpeedX(GameObject target,float speed)
    {
        // Only X is replaced; the current Y speed is written back unchanged.
        Vector2 newspeed = target.GetComponent<Rigidbody2D>().velocity;
        newspeed.x = speed;
        target.GetComponent<Rigidbody2D>().velocity = newspeed;
    }

    public static void G0_setSpeedY(GameObject target, float speed)
    {
        Vector2 newspeed = target.GetComponent<Rigidbody2D>().velocity;
        newspeed.y = speed;
        target.GetComponent<Rigidbody2D>().velocity = newspeed;
    }

    public static void G0_setAlpha(GameObject target,float alpha)
    {
        SpriteRenderer sr = target.GetComponent<SpriteRenderer>();
        Color newcolor = sr.color;
        newcolor.a =alpha;
        sr.color = newcolor;
    }

    public static void G0_setColor(GameObject target, float r ,float g,float b,float a)
    {
        SpriteRenderer sr = target.GetComponent<SpriteRenderer>();
        Color newcolor = sr.color;
        // The colour read above is discarded, so all four channels, alpha included, come from the
        // arguments.
        newcolor = new Color(r,g,b,a);
        sr.color = newcolor;
    }

    public static Vector2 G0_getPosition (GameObject target)
    {
        // The Vector3 position is narrowed to Vector2, dropping z.
        return target.transform.position;
    }

	
	public static void G0_setPosition (GameObject target,float x,float y)
	{
		// z is copied from the current position, so the object's depth is left as it was.
		Vector3 pos = target.transform.position;
		pos.x = x;
		pos.y = y;
		target.transform.position = pos;
	}
	
    public static Vector2 G0_getSize(GameObject target)
    {//x = Width , y = Height
        // Renderer bounds are a world-space box, so the size already includes the object's scale
        // and rotation.
        return target.GetComponent<Renderer>().bounds.size;
    }

    public static void G0_setRotation(GameObject target, float degree)
    {
        // Rotate adds to the current angle around Z instead of setting it: two calls with 90 leave
        // the object turned 180 degrees.
        target.transform.Rotate(Vector3.forward * degree);
    }

    public static float G0_FindLinear(float x1, float y1, float x2, float y2, float findx)
    {
        //read http://en.wikibooks.org/wiki/High_School_Mathematics_Extensions/Linear_Equations
        //simple math for finding y when finding x.
        //  * (x2,y2) *
        //  |/
        //  * (x1,y1)
        float m = (y2 - y1) / (x2 - x1);
		// The intercept comes from the second point. For (0,0) and (2,4) with findx 3: m = 2, c =
		// 4 - 4 = 0, result 6. If x1 equals x2, the float division gives an infinite or NaN slope.
		float c = y2 - (m * x2);
		float findy = (m * findx) + c;
        return findy;
    }

}
