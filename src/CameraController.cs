/*
 * Drives a follow camera for a target that, if unset, is looked up each frame by the name
 * "camTarget". LateUpdate picks one of three modes: a chase mode that trails behind the target
 * with damped yaw and height, a top-down mode over topViewTarget, and a static mode that only
 * turns toward the target. applySettings copies the carSpec values into the live distance, height
 * and pitch, and starts coroutines that ease them and the field of view in. Chase mode writes
 * currentFov back every frame, so the value set by applyFov persists.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour
{
	public  Transform camTarget;
	public float fovApplySpeed=0.8f;
    public  Transform  topViewTarget;
    public bool switchToStatic;  //切换到静态摄像机
    public bool topView;
    /// <summary>
    /// 距离
    /// </summary>
    [HideInInspector]
    public float carSpecDistance = 10f;

    /// <summary>
    /// 高度
    /// </summary>
    [HideInInspector]
    public float carSpecHeight = 4f;
    public  float distance;
    public  float height;
    public  float yawAngle;
    public  float pitchAngle;

    /// <summary>
    /// 俯仰角
    /// </summary>
    [HideInInspector]
    public float carSpecPitch = -2f;
    /// <summary>
    /// 摄像机角度
    /// </summary>
    [HideInInspector]
    public float carSpecFov = 40f;
    /// <summary>
    /// 俯视摄像机高度
    /// </summary>
    [HideInInspector]
    public float carSpecTopViewHeight = 8f;
    /// <summary>
    /// 俯视摄像机角度
    /// </summary>
    [HideInInspector]
    public float carSpecTopViewFov = 50f;
    /// <summary>
    /// 俯视调整高度
    /// </summary>
    float addHeight;
    float rotationDamping = 4.5f;
	float heightDamping = 2f;

    [HideInInspector]
    public float x;
    [HideInInspector]
    public float y;

    float currentYawRotationAngle = 0f;
	float wantedYawRotationAngle = 0f;
	float currentHeight = 15f;
	float wantedHeight = 10f;
	float currentFov = 40f;
    [HideInInspector]
    public Transform myTransform;
    [HideInInspector]
    public Transform myStaticTransform;
    
    
    Quaternion rotation;
    /// <summary>
    /// 是否需要倒车
    /// </summary>
    [HideInInspector]
    public bool reverse=false;
    bool setYaw;
    bool automaticReverse;//自动倒车开关

    // Use this for initialization
    void Start()
    {
        myTransform = this.transform;
        myStaticTransform = this.transform;
        // automaticReverse is true only when the setting equals 1; when it is false, LateUpdate
        // ignores the reverse flag.
        automaticReverse = GlobalInit.Setting.AutoReverse == 1;
        this.GetComponent<Camera>().nearClipPlane = 2f;
        this.GetComponent<Camera>().farClipPlane = 100f;

    }
/// <summary>
/// startUp decides whether distance, height and pitch also sweep in from a close, high view or
/// simply take the carSpec values; the field of view is eased in either way, and yaw is reset to
/// straight behind.
/// </summary>
public void applySettings(bool startUp)
{
	distance = carSpecDistance;
	height=carSpecHeight;
	pitchAngle=carSpecPitch;
	yawAngle=0;
	if(startUp)
		StartCoroutine(applySettingsSmooth());
    StartCoroutine(applyFov(carSpecFov));
}


public IEnumerator applySettingsSmooth()
{
	//便于切换摄像头时候，平滑移动摄像头，距离和摄像头高度，俯仰角 的平滑显示
	for(float t=0;t<1.05f;)
	{
		// t grows by twice the frame time, so the sweep lasts about half a second; Mathf.Lerp
		// clamps t above 1, so the final pass lands exactly on the carSpec values. For example, at
		// t=0.5 height is Lerp(18.5, 4, 0.5) = 11.25.
		t+=Time.deltaTime*2;
        distance=Mathf.Lerp(0.5f,carSpecDistance,t);
		height=Mathf.Lerp(18.5f,carSpecHeight,t);
		pitchAngle=Mathf.Lerp(-14,carSpecPitch,t);
		yield return new WaitForEndOfFrame();
	}
}

    public void overrideFov(float fov)
    {
        StartCoroutine(applyFov(fov));
    }

public IEnumerator applyFov(float newFov)
{
	float oldFov=this.GetComponent<Camera>().fieldOfView;
	for(float lerp=0;lerp<1.0f;)
	{
		// The blend takes 1/fovApplySpeed seconds, about 1.25 s at 0.8; currentFov is updated too,
		// so chase mode keeps reapplying the eased value.
		lerp+=Time.deltaTime * fovApplySpeed;
		GetComponent<Camera>().fieldOfView=currentFov=Mathf.Lerp(oldFov,newFov,lerp);
	    yield return new WaitForEndOfFrame();
	}
}





    void LateUpdate()
    {
        if (camTarget != null)
        {
            if (!switchToStatic && !topView)
            {
                //如果需要倒车
                if (automaticReverse && reverse != setYaw)
                {
                    // setYaw holds the last reverse state applied, so yaw is forced to 180 or 0
                    // only when reverse changes; other edits to yawAngle stay in effect in
                    // between.
                    if (reverse)
                        yawAngle = 180f;
                    else
                        yawAngle = 0f;
                    setYaw = reverse;
                }
                //如果摄像头角度大于180度超过基数360
                if (yawAngle >= 180f)
                    yawAngle -= 360f;
                //将相机的期望位置，绕着角色的前方旋转一定角度
                wantedYawRotationAngle = camTarget.eulerAngles.y + yawAngle;
                //获得相机坐标的实际位置
                currentYawRotationAngle = myTransform.eulerAngles.y;
                //相机的期望高度
                wantedHeight = camTarget.position.y + height;
                //获得相机的实际高度
                currentHeight = myTransform.position.y;
                //把朝向的角度转换为 欧拉角，欧拉角会丢失一些信息（变换到首坐标系有并不是一一对应）为了优化相机的显示效果 欧拉角要 加权线性计算
                currentYawRotationAngle = Mathf.LerpAngle(currentYawRotationAngle, wantedYawRotationAngle, rotationDamping * Time.deltaTime);
                // Height damping is weaker than yaw damping, 2 versus 4.5. At 60 fps it closes
                // about 3.3% of the height gap per frame, so height lags more than the turn.
                currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

                Quaternion currentRotation = Quaternion.Euler(0f, currentYawRotationAngle, 0f);
                // The camera starts at the target and steps back by distance along the damped yaw.
                // Its y is then replaced with the damped height, so horizontal distance is exact
                // while height lags.
                myTransform.position = camTarget.position;
                myTransform.position -= currentRotation * Vector3.forward * distance;
                myTransform.position = new Vector3(myTransform.position.x, currentHeight, myTransform.position.z);

                //改变相机的朝向
                myTransform.LookAt(new Vector3(camTarget.position.x, camTarget.position.y + height + pitchAngle, camTarget.position.z));
                //鉴于每次生成相机都有可能生成的是默认角度，重新赋值相机角度
                if (this.GetComponent<Camera>().fieldOfView != currentFov)
                    this.GetComponent<Camera>().fieldOfView = currentFov;

            }
            else if (!switchToStatic && topView)
            {
                if (this.GetComponent<Camera>().fieldOfView != carSpecTopViewFov)
                    this.GetComponent<Camera>().fieldOfView = carSpecTopViewFov;

                //根据角色高度增加高度
                if (camTarget.position.y > 2f)
                {
                    // Targets above 2 raise the top view by their own height clamped to 2–4. For
                    // example, y=3 adds 3 and y=10 adds 4.
                    addHeight = Mathf.Clamp(camTarget.position.y, 2f, 4f);
                }
                else
                {
                    addHeight = 0f;
                }

                // x and z snap to topViewTarget, while y eases toward the goal height at
                // 3×deltaTime per frame but never drops below 6. The 88° pitch looks almost
                // straight down, turned to the target's heading.
                myTransform.position = new Vector3(topViewTarget.position.x,
                                                   Mathf.Max(Mathf.Lerp(myTransform.position.y, (carSpecTopViewHeight+addHeight), Time.deltaTime * 3f), 6f),
                                                   topViewTarget.position.z);
                myTransform.rotation = Quaternion.Euler(88f, topViewTarget.rotation.eulerAngles.y, 0f);
            }
            else
            {
                // In static mode the position is left alone; only the rotation follows the target.
                myTransform.LookAt(camTarget.position);
            }
        }
        else if (GameObject.Find("camTarget"))
        {
            camTarget = GameObject.Find("camTarget").transform;
        }
           
    }

}
