/*
 * Runs the same four-layer parallax tiling as the sprite version, but with prefab objects whose
 * size is read from a MeshRenderer. Layers are told apart by depth rather than sort order: tiles
 * get z 10 to 13. Each frame Update scales the camera position by the layer multiplier, adds
 * shiftx, and keeps the layer's previous z. The layers then differ in how their y follows the
 * camera. A layer's next tile is created when checkDistanceDestroy reports true for its current
 * first tile.
 */
using UnityEngine;

public class ExtraAnimationBG_SVG : AnimationBG_SVG
{
	/// <summary>
	/// Constant x offset added to every layer after the parallax scaling.
	/// </summary>
	public float shiftx;
	public bool locky;
	public float ParallaxMul1=1.0f;
	public float ParallaxMul2=1.0f;
	public float ParallaxMul3=1.0f;
	public float ParallaxMul4=1.0f;

	public float limitup=1.0f;
	public float limitdown=-1.0f;


	/// <summary>
	/// Pins layer 4's y to the camera even when locky is off.
	/// </summary>
	public bool lockylayer4=true;

	/// <summary>
	/// Here sp is a prefab that gets instantiated, so it needs a MeshRenderer on its root for the
	/// bounds read below.
	/// </summary>
	protected override void newBackground(int number,int layerGroup,GameObject sp){

		Debug.Log("newBG");
		GameObject new_bg=GameObject.Instantiate(sp);
		new_bg.name="bg"+layerGroup+"_"+number;
		Vector3 layerPos=new Vector3(0,0,0) ;
		float posYFix=-9999;
		// Stays 0 for a layerGroup outside the four constants.
		float Zpos=0;

		//sort by layer
		if(layerGroup==LAYER_1){
			new_bg.transform.parent=layerObj1.transform;
			layerPos=layerObj1.transform.position;
			currentFirstObj_layer1=GameObject.Find(layerObj1.name+"/bg1_"+currentNumberObj_layer1);
			if(setYLayer1){
				posYFix=posYLayer1;
			}
			Zpos=10;
		}
		else if(layerGroup==LAYER_2){
			new_bg.transform.parent=layerObj2.transform;
			layerPos=layerObj2.transform.position;
			currentFirstObj_layer2=GameObject.Find(layerObj2.name+"/bg2_"+currentNumberObj_layer2);
			if(setYLayer2){
				posYFix=posYLayer2;
			}
			Zpos=11;
		}
		else if(layerGroup==LAYER_3){
			new_bg.transform.parent=layerObj3.transform;
			layerPos=layerObj3.transform.position;
			currentFirstObj_layer3=GameObject.Find(layerObj3.name+"/bg3_"+currentNumberObj_layer3);
			if(setYLayer3){
				posYFix=posYLayer3;
			}
			Zpos=12;
		}
		else if(layerGroup==LAYER_4){
			new_bg.transform.parent=layerObj4.transform;
			layerPos=layerObj4.transform.position;
			currentFirstObj_layer4=GameObject.Find(layerObj4.name+"/bg4_"+currentNumberObj_layer4);
			if(setYLayer4){
				posYFix=posYLayer4;
			}
			Zpos=13;
		}
		
		
		
		
		Vector3 new_bgPos= new_bg.transform.position;
		// Bounds are read before the tile is moved, so only their size is used, not their
		// position.
		Bounds m_bounds = new_bg.GetComponent<MeshRenderer>().bounds;
		float lengthX=m_bounds.max.x-m_bounds.min.x;
		float lengthY=m_bounds.max.y-m_bounds.min.y;
		new_bgPos.x=layerPos.x+lengthX*(number-1);
		new_bgPos.y=0;
		if(posYFix!=-9999){
			new_bgPos.y=posYFix;
		}
		else{
			new_bgPos.y=-(c_height/2)+lengthY/2;
		}
		// The fixed depth per layer keeps the tile order stable whatever z the prefab had.
		new_bgPos.z=Zpos;
		new_bg.transform.position=new_bgPos;
		if(locky){
			Vector3 localPos = new_bg.transform.localPosition;
			localPos.y=0;
			new_bg.transform.localPosition=localPos;
		}
		Debug.Log("extra");
	}

	protected override void Update(){
		if(!pause){
			Debug.Log("update");

			Debug.Log("sub");
			// The old z is saved because scaling the camera position would otherwise move the
			// layer in depth as well.
			Vector3 currentPos=layerObj1.transform.position;
			layerObj1.transform.position=Camera.main.transform.position*ParallaxMul1;
			Vector3 lpos=layerObj1.transform.position;
			lpos.x+=shiftx;
			lpos.z=currentPos.z;

			layerObj1.transform.position=lpos;
			if(locky){
				Vector3 lpos1=layerObj1.transform.position;
				lpos1.y=Camera.main.transform.position.y;
				layerObj1.transform.position=lpos1;
			}
			if(currentFirstObj_layer1!=null){
				if(checkDistanceDestroy(currentFirstObj_layer1)){
					BG1_count+=1;
					currentNumberObj_layer1=currentNumberObj_layer1+1;
					newBackground(BG1_count,LAYER_1,BG1Sprite);
				}
			}
			
			
			currentPos=layerObj2.transform.position;
			layerObj2.transform.position=Camera.main.transform.position*ParallaxMul2;
			Vector3 lpos2=layerObj2.transform.position;
			lpos2.x+=shiftx;
			lpos2.z=currentPos.z;

			layerObj2.transform.position=lpos2;
			if(locky){
				Vector3 lposLock=layerObj2.transform.position;
				lposLock.y=Camera.main.transform.position.y;
				layerObj2.transform.position=lposLock;
			}
			if(currentFirstObj_layer2!=null){
				if(checkDistanceDestroy(currentFirstObj_layer2)){
					BG2_count+=1;
					currentNumberObj_layer2=currentNumberObj_layer2+1;
					newBackground(BG2_count,LAYER_2,BG2Sprite);
				}
			}
			
			currentPos=layerObj3.transform.position;
			layerObj3.transform.position=Camera.main.transform.position*ParallaxMul3;
			Vector3 lpos3=layerObj3.transform.position;
			lpos3.x+=shiftx;
			// Layer 3 is dropped to y 0 on every frame before any locking, so it never carries the
			// camera's scaled y.
			lpos3.y=0;
			lpos3.z=currentPos.z;

			layerObj3.transform.position=lpos3;
			if(locky){
				Vector3 lposLock=layerObj3.transform.position;
				// With locky on, the y is clamped to within 2 of the camera: with the camera at y
				// 5, y 0 becomes 3.
				if(lposLock.y>Camera.main.transform.position.y+2.0f){
					lposLock.y=Camera.main.transform.position.y+2.0f;
				}
				if(lposLock.y<Camera.main.transform.position.y-2.0f){
					lposLock.y=Camera.main.transform.position.y-2.0f;
				}
				layerObj3.transform.position=lposLock;
			}
			Debug.Log("*******"+layerObj3.transform.position.y);
			if(currentFirstObj_layer3!=null){
				if(checkDistanceDestroy(currentFirstObj_layer3)){
					BG3_count+=1;
					currentNumberObj_layer3=currentNumberObj_layer3+1;
					newBackground(BG3_count,LAYER_3,BG3Sprite);
				}
			}
			
			currentPos=layerObj4.transform.position;
			layerObj4.transform.position=Camera.main.transform.position*ParallaxMul4;
			Vector3 lpos4=layerObj4.transform.position;
			lpos4.x+=shiftx;
			lpos4.z=currentPos.z;
			
			layerObj4.transform.position=lpos4;
			if(locky){
				Vector3 lpos5=layerObj4.transform.position;
				lpos5.y=Camera.main.transform.position.y;
				layerObj4.transform.position=lpos5;
			}
			// With both flags set, this repeats the locky step on layer 4 and gives the same
			// result.
			if(lockylayer4){
				Vector3 lpos5=layerObj4.transform.position;
				lpos5.y=Camera.main.transform.position.y;
				layerObj4.transform.position=lpos5;
			}
			if(currentFirstObj_layer4!=null){
				if(checkDistanceDestroy(currentFirstObj_layer4)){
					BG4_count+=1;
					currentNumberObj_layer4=currentNumberObj_layer4+1;
					newBackground(BG4_count,LAYER_4,BG4Sprite);
				}
			}
		}
	}
		

}
