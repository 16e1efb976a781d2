/*
 * Fades the background camera and the shared materials from the current colour scheme toward a
 * selected one, and scrolls the textures of the four speed materials. Callers set selected and
 * call UpdateColors. A chain of coroutines then moves scheme one step per frame, pushing each
 * result to the camera and materials until all RGB channels match. The floor material, the four
 * speed materials and the checkered material all take the floor colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorSchemeManager : BaseClass {

	public Camera bgCam;
	public Material floor;
	public Material high;
	public Material car;

  public Material materialSpeedLeft;
  public Material materialSpeedRight;
  public Material materialSpeedUp;
  public Material materialSpeedDown;
  
  public Material checkeredMaterial;
	
  [System.Serializable]
  public struct ColorScheme {
    public Color bg;
    public Color floor;
    public Color high;
    public Color car;
    
    public ColorScheme(Color bg, Color floor, Color high, Color car) {
      this.bg = bg;
      this.floor = floor;
      this.high = high;
      this.car = car;
    }
  }

	public static ColorSchemeManager instance;

	/// <summary>
	/// Set once the fade has converged, which ends the chain of coroutines.
	/// </summary>
	private bool isUpdated = false;

	public ColorScheme scheme;

  public ColorScheme selected;
	
	void Awake() {

		instance = this;
	}
	
	public void UpdateColors() {

		isUpdated = false;
		StartCoroutine(NewColors());
	}

	IEnumerator NewColors() {

		// Waiting zero seconds still yields until the next frame, so each coroutine in the chain
		// applies one step per frame.
		yield return new WaitForSeconds(0);

    if (!isUpdated) {

      // Each step closes a fraction of the gap. At a deltaTime of 0.02, t is 0.1, so a step covers
      // 10% of the remaining distance, which slows the fade as it nears the target.
      scheme.bg = Color.Lerp(scheme.bg, selected.bg, Game.deltaTime*5);
      scheme.floor = Color.Lerp(scheme.floor, selected.floor, Game.deltaTime*5);
      scheme.high = Color.Lerp(scheme.high, selected.high, Game.deltaTime*5);
      scheme.car = Color.Lerp(scheme.car, selected.car, Game.deltaTime*5);

      bgCam.backgroundColor = scheme.bg;
      
      floor.color = scheme.floor;

      materialSpeedDown.color = scheme.floor;
      materialSpeedUp.color = scheme.floor;
      materialSpeedLeft.color = scheme.floor;
      materialSpeedRight.color = scheme.floor;

      checkeredMaterial.color = scheme.floor;

      high.color = scheme.high;
      car.color = scheme.car;

      // Alpha is ignored, and two channels count as equal once both format to the same two-decimal
      // string.
      if (scheme.bg.r.ToString("f2") == selected.bg.r.ToString("f2")
      && scheme.bg.g.ToString("f2") == selected.bg.g.ToString("f2")
      && scheme.bg.b.ToString("f2") == selected.bg.b.ToString("f2")
      && scheme.floor.r.ToString("f2") == selected.floor.r.ToString("f2")
      && scheme.floor.g.ToString("f2") == selected.floor.g.ToString("f2")
      && scheme.floor.b.ToString("f2") == selected.floor.b.ToString("f2")
      && scheme.high.r.ToString("f2") == selected.high.r.ToString("f2")
      && scheme.high.g.ToString("f2") == selected.high.g.ToString("f2")
      && scheme.high.b.ToString("f2") == selected.high.b.ToString("f2")
      && scheme.car.r.ToString("f2") == selected.car.r.ToString("f2")
      && scheme.car.g.ToString("f2") == selected.car.g.ToString("f2")
      && scheme.car.b.ToString("f2") == selected.car.b.ToString("f2")) {

        isUpdated = true;
        StopCoroutine(NewColors());
      }else {

        StartCoroutine(NewColors());
      }
    }
  }
  
  public void Update() {
    materialSpeedDown.mainTextureOffset = new Vector2(0, (Time.time * 3f) % 1);
    // Negation binds before %, so these offsets lie in (-1, 0] and scroll the opposite way to Down
    // and Left.
    materialSpeedUp.mainTextureOffset = new Vector2(0, -(Time.time * 3f) % 1);

    materialSpeedLeft.mainTextureOffset = new Vector2((Time.time * 3f) % 1, 0);
    materialSpeedRight.mainTextureOffset = new Vector2(-(Time.time * 3f) % 1, 0);
  }
}
