/*
 * Scrolls four sprite background layers with parallax and keeps adding tiles to the right as the
 * view moves. Each frame, Update moves every layer container to the camera position scaled by that
 * layer's multiplier. When the inherited checkDistanceDestroy reports true for a layer's current
 * first tile, Update advances that layer's counters and calls newBackground. newBackground clones
 * the sprite into a new tile, refreshes the first-tile reference by its "bgN_number" name, and
 * lines the tile up edge to edge with the earlier ones.
 */
using UnityEngine;

public class ExtraAnimationBG : AnimationBG
{
	/// <summary>
	/// When set, layers follow the camera's y, and new tiles sit at their layer's own local y
	/// instead of the computed height.
	/// </summary>
	public bool locky;
	/// <summary>
	/// Each multiplier scales the whole camera position, z included: with camera x 10 and a
	/// multiplier of 0.5 the layer sits at x 5.
	/// </summary>
	public float ParallaxMul1=1.0f;
	public float ParallaxMul2=1.0f;
	public float ParallaxMul3=1.0f;
	public float ParallaxMul4=1.0f;
	/// <summary>
	/// Only the four LAYER_ constants get a parent, a sort order and a y override; any other
	/// layerGroup leaves the tile unparented at layer position zero.
	/// </summary>
	protected override void newBackground(int number,int layerGroup,Sprite sp){
		GameObject new_bg=new GameObject();
		new_bg.AddComponent<SpriteRenderer>();
		new_bg.GetComponent<SpriteRenderer>().sprite=sp;
		new_bg.name="bg"+layerGroup+"_"+number;
		Vector3 layerPos=new Vector3(0,0,0) ;
		// -9999 marks "no fixed y"; a posYLayerN of exactly -9999 would be treated the same way.
		float posYFix=-9999;
		if(layerGroup==LAYER_1){
			new_bg.transform.parent=layerObj1.transform;
			layerPos=layerObj1.transform.position;
			currentFirstObj_layer1=GameObject.Find(layerObj1.name+"/bg1_"+currentNumberObj_layer1);
			// Each deeper layer sorts one lower (layer 2 at setOrderLayer-1, layer 4 at -3), so
			// layer 1 draws in front.
			new_bg.GetComponent<SpriteRenderer>().sortingOrder=setOrderLayer;
			if(setYLayer1){
				posYFix=posYLayer1;
			}
		}
		else if(layerGroup==LAYER_2){
			new_bg.transform.parent=layerObj2.transform;
			layerPos=layerObj2.transform.position;
			currentFirstObj_layer2=GameObject.Find(layerObj2.name+"/bg2_"+currentNumberObj_layer2);
			new_bg.GetComponent<SpriteRenderer>().sortingOrder=setOrderLayer-1;
			if(setYLayer2){
				posYFix=posYLayer2;
			}
		}
		else if(layerGroup==LAYER_3){
			new_bg.transform.parent=layerObj3.transform;
			layerPos=layerObj3.transform.position;
			currentFirstObj_layer3=GameObject.Find(layerObj3.name+"/bg3_"+currentNumberObj_layer3);
			new_bg.GetComponent<SpriteRenderer>().sortingOrder=setOrderLayer-2;
			if(setYLayer3){
				posYFix=posYLayer3;
			}
		}
		else if(layerGroup==LAYER_4){
			new_bg.transform.parent=layerObj4.transform;
			layerPos=layerObj4.transform.position;
			currentFirstObj_layer4=GameObject.Find(layerObj4.name+"/bg4_"+currentNumberObj_layer4);
			new_bg.GetComponent<SpriteRenderer>().sortingOrder=setOrderLayer-3;
			if(setYLayer4){
				posYFix=posYLayer4;
			}
		}
		
		
		Vector3 new_bgPos= new_bg.transform.position;
		Bounds m_bounds = new_bg.GetComponent<SpriteRenderer>().bounds;
		float lengthX=m_bounds.max.x-m_bounds.min.x;
		float lengthY=m_bounds.max.y-m_bounds.min.y;
		// Tiles are laid out by index: with a tile width of 20, layer x 5 and number 3, the tile
		// lands at x 45.
		new_bgPos.x=layerPos.x+lengthX*(number-1);
		new_bgPos.y=0;
		if(posYFix!=-9999){
			new_bgPos.y=posYFix;
		}
		else{
			// Without a fixed y the tile's bottom edge meets the bottom of c_height: with c_height
			// 10 and tile height 4, y is -3.
			new_bgPos.y=-(c_height/2)+lengthY/2;
		}
		new_bg.transform.position=new_bgPos;
		// This runs after the world position is set, so it overrides both the fixed y and the
		// bottom alignment; going through Vector2 also sets the local z to 0.
		if(locky){
			Vector2 localPos = new_bg.transform.localPosition;
			localPos.y=0;
			new_bg.transform.localPosition=localPos;
		}
		Debug.Log("extra");
	}

	protected override void Update(){
		if(!pause){
			Debug.Log("sub");
			// The four layer blocks are identical apart from their fields, so a change to one
			// usually belongs in all four.
			layerObj1.transform.position=Camera.main.transform.position*ParallaxMul1;
			if(locky){
				Vector3 lpos=layerObj1.transform.position;
				lpos.y=Camera.main.transform.position.y;
				layerObj1.transform.position=lpos;
			}
			if(currentFirstObj_layer1!=null){
				if(checkDistanceDestroy(currentFirstObj_layer1)){
					BG1_count+=1;
					currentNumberObj_layer1=currentNumberObj_layer1+1;
					newBackground(BG1_count,LAYER_1,BG1Sprite);
				}
			}
			
			
			layerObj2.transform.position=Camera.main.transform.position*ParallaxMul2;
			if(locky){
				Vector3 lpos=layerObj2.transform.position;
				lpos.y=Camera.main.transform.position.y;
				layerObj2.transform.position=lpos;
			}
			if(currentFirstObj_layer2!=null){
				if(checkDistanceDestroy(currentFirstObj_layer2)){
					BG2_count+=1;
					currentNumberObj_layer2=currentNumberObj_layer2+1;
					newBackground(BG2_count,LAYER_2,BG2Sprite);
				}
			}
			
			layerObj3.transform.position=Camera.main.transform.position*ParallaxMul3;
			if(locky){
				Vector3 lpos=layerObj3.transform.position;
				lpos.y=Camera.main.transform.position.y;
				layerObj3.transform.position=lpos;
			}
			if(currentFirstObj_layer3!=null){
				if(checkDistanceDestroy(currentFirstObj_layer3)){
					BG3_count+=1;
					currentNumberObj_layer3=currentNumberObj_layer3+1;
					newBackground(BG3_count,LAYER_3,BG3Sprite);
				}
			}
			
			layerObj4.transform.position=Camera.main.transform.position*ParallaxMul4;
			if(locky){
				Vector3 lpos=layerObj4.transform.position;
				lpos.y=Camera.main.transform.position.y;
				layerObj4.transform.position=lpos;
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
