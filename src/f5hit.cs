/*
 * Handles contact for one obstacle. Touching the player sets f5cam.dead, drops the player at 20
 * and tilts it to -60 degrees, while each bullet hit triples the spin and spends one HP.
 */
using UnityEngine;

public class f5hit : MonoBehaviour {
    public float HP;
    public GameObject eff;
    void OnTriggerEnter2D(Collider2D other){
        if(other.gameObject.name == "player"){
            f5cam.dead = true;
            other.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0,-20f);
            Quaternion r1 = other.gameObject.transform.rotation;
            Vector3 a1 = r1.eulerAngles;
            a1.z = -60;
            r1.eulerAngles = a1;
            other.gameObject.transform.rotation = r1;
            Debug.Log("Hit");
            return;
        }
        if(other.gameObject.name == "bullet"){
            gameObject.GetComponent<Rigidbody2D>().angularVelocity = gameObject.GetComponent<Rigidbody2D>().angularVelocity*3;
            HP--;
            if(gameObject.name == "obstc6"){
                // Type 6 sends the bullet back with x reversed and y either -x or 0, since the
                // integer range excludes 1. HP goes back to 200, so bullets never bring this type
                // down.
                other.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2( -other.gameObject.GetComponent<Rigidbody2D>().velocity.x,Random.Range(-1,1)*other.gameObject.GetComponent<Rigidbody2D>().velocity.x);
                HP=200;

            }else
            if(HP<=0){
            Destroy(other.gameObject);
            GameObject inst = Instantiate(eff);
            inst.transform.position = gameObject.transform.position;
            // The obstacle is shrunk to nothing and sent down instead of being destroyed, so
            // f5obst removes it once it is below the view.
            gameObject.transform.localScale = new Vector3(0,0,0);
            gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0,-10f);
            }else{
            Destroy(other.gameObject);                
            }
            return;
        }
    }
}
