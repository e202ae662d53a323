/*
 * Shows one camera from the cameras array at a time, picked by an index, and switches off all the
 * others. Leaving first person puts the face material's shader back, and first person swaps it for
 * the nothing shader while hiding slowFace. The Gui index shows the slow model instead of
 * slowAnim. Globals.playerCam records "seat" or "back", and later switches read it to return to
 * the last player camera. The cinema camera at index 2 carries the blur, depth of field, look-at,
 * mouse, rail and SSAO components that the cinema methods toggle.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class CameraSwitcher : MonoBehaviour {
	public Camera[] cameras;
	public GameObject slow;
	public GameObject slowAnim;
	public GameObject slowFace;
	public SkinnedMeshRenderer slowSkin;
	public Shader nothing;
	/// <summary>
	/// The shader that material slot 1 of slowSkin had when initSkin first ran, restored on quit
	/// because edits to a shared material change the material asset itself.
	/// </summary>
	private Shader original;
	private Material faceSkin;
	/// <summary>
	/// Index into cameras set by setCamera: 0 first person, 1 third, 2 cinema, 3 gui, 4 comic. It
	/// starts at 1, so calling setCamera(Cams.Current) before any other choice shows third person.
	/// </summary>
	int ind = 1;
	[HideInInspector]
	public Camera current;
	internal bool needOffFreeCams;
	/// <summary>
	/// Holds the blur components of the first three cameras, filled in Start, so cameras needs at
	/// least three entries.
	/// </summary>
	private BlurOptimized[] bos = new BlurOptimized[3];
	bool cinTarget = true;
	bool cinRailed = true;
	void initSkin(){
		faceSkin = slowSkin.sharedMaterials[1];
		original = faceSkin.shader;
	}
	void OnApplicationQuit(){
		Debug.Log("On exit");
		faceSkin.shader = original;
	}
	// Use this for initialization
	void Start () {
		for(int i=0;i<bos.Length;i++){
			bos[i] = cameras[i].GetComponent<BlurOptimized>();
		}
	}
	public void pauseBlur(bool v){
		for(int i=0;i<bos.Length;i++){
			bos[i].enabled = v;
		}
	}
	/// <summary>
	/// Cams.Current matches none of the branches, so it keeps ind and only reapplies that camera's
	/// setup.
	/// </summary>
	public void setCamera(Cams v=Cams.Current){
		if(v==Cams.First){
			ind = 0;
		}if(v==Cams.Third){
			ind = 1;
		}if(v==Cams.Cinema){
			ind = 2;
		}if(v==Cams.Gui){
			ind = 3;
		}if(v==Cams.Comic){
			ind = 4;
		}
		// Turns every other camera off first, and only then turns the chosen one on if it is
		// inactive.
		for (int i=0;i<cameras.Length;i++){
			if(ind!=i){
				cameras[i].gameObject.SetActive(false);
			}
		}
		if(ind==0){
			Globals.playerCam = "seat";
			slowFace.SetActive(false);
			// The face material is read on the first switch, not in Start.
			if(faceSkin == null){
				initSkin();
			}
			faceSkin.shader = nothing;	
		}else{
			slowFace.SetActive(true);	
			if(faceSkin == null){
				initSkin();
			}
			faceSkin.shader = original;	
		}
		if(ind==3){
			slow.SetActive(true);
			slowAnim.SetActive(false);
		}else{
			slow.SetActive(false);
			slowAnim.SetActive(true);
		}
		if(ind==1){
			Globals.playerCam = "back";
		}
		if(ind==2){
			// The cinema camera starts where the last player camera was, with "back" meaning third
			// person at index 1.
			if(Globals.playerCam=="back"){
				cameras[2].transform.position = cameras[1].transform.position;
			}else{
				cameras[2].transform.position = cameras[0].transform.position;
			}
		}
		if(!cameras[ind].gameObject.activeSelf){
			cameras[ind].gameObject.SetActive(true);
		}
		current = cameras[ind];
		WaterWave.cam = current.transform;
	}
	public void toggleFirstThird(){
		// Does nothing while the cinema camera is active.
		if(cameras[2].gameObject.activeSelf){
			return;
		}
		if(cameras[0].gameObject.activeSelf){
			setCamera(Cams.Third);
		}else{
			setCamera(Cams.First);
		}
		WaterWave.cam = current.transform;
	}
	public void toggleFreeCams(){
		if(cameras[2].gameObject.activeSelf){
			Globals.freeCams = false;
			backToPlayerCam();
		}else{
			Globals.playerCar.inPit = false;
			Globals.freeCams = true;
			setCamera(Cams.Cinema);

		}
		// Runs after either branch, so depth of field is on exactly while free cams are on.
		DepthOfField dofc = cameras[2].gameObject.GetComponent<DepthOfField>();
		dofc.enabled = Globals.freeCams;
	}
	public void cinemaTargetToggle(){
		LookAtSimple lf = cameras[2].gameObject.GetComponent<LookAtSimple>();
		lf.enabled = !lf.enabled;
		MouseControl mc = cameras[2].gameObject.GetComponent<MouseControl>();
		// Reads lf.enabled after it flips, so mouse control is always the opposite of look-at.
		mc.enabled = !lf.enabled;
	}
	public void cinemaRailedToggle(){
		CameraRails cr = cameras[2].gameObject.GetComponent<CameraRails>();
		cr.enabled = !cr.enabled;
	}
	public void cinemaRailType(int t){
		CameraRails cr = cameras[2].gameObject.GetComponent<CameraRails>();
		cr.type = t;
	}
	public void cinemaDOFToggle(){
		DepthOfField dof = cameras[2].gameObject.GetComponent<DepthOfField>();
		dof.enabled = !dof.enabled;
	}
	public void cinemaDOF(bool v = false){
		DepthOfField dof = cameras[2].gameObject.GetComponent<DepthOfField>();
		if(v){
			dof.focalSize += 0.01f;
		}else{
			dof.focalSize -= 0.01f;
		}
	}
	public void cinemaSSAOToggle(){
		ScreenSpaceAmbientOcclusion ssao = cameras[2].gameObject.GetComponent<ScreenSpaceAmbientOcclusion>();
		ssao.enabled = !ssao.enabled;
	}
	public void cinemaDefault(){
		LookAtSimple lf = cameras[2].gameObject.GetComponent<LookAtSimple>();
		lf.enabled = true;
		MouseControl mc = cameras[2].gameObject.GetComponent<MouseControl>();
		mc.enabled = false;
		CameraRails cr = cameras[2].gameObject.GetComponent<CameraRails>();
		cr.enabled = false;
	}
	public void cinemaOff(){
		if(Globals.freeCams){
			// The flag decides between leaving free cams and going back into cinema, and it is
			// cleared after every call.
			if(needOffFreeCams){
				backToPlayerCam();
				Globals.freeCams = false;
			}else{
				setCamera(Cams.Cinema);
			}
		}else{
			backToPlayerCam();
		}
		needOffFreeCams = false;
	}
	void backToPlayerCam(){
		if(Globals.playerCam=="back"){
			setCamera(Cams.Third);
		}else{
			setCamera(Cams.First);
		}		
	}
}
