/*
 * Owns the battlefield's camera, its operation manager and ground-plane picking. Start creates the
 * camera once, Update and LateUpdate forward per-frame calls, and ShutDown releases both. The
 * camera must exist before LateUpdate or ShutDown runs.
 */
using UnityEngine;

public class LogicSceneMgr  {

    const string BattlePoolName = "BattleObject";

    GameCamera cam;

    UnityEngine.Plane plane;
	
	OperationMgr opMgr;
	
	public LogicSceneMgr()
    {
        // The ground is the plane y = 0 with an upward normal, and both GetTerrainInsect overloads
        // use it.
        plane = new UnityEngine.Plane(Vector3.up, Vector3.zero);
    }
	
	
	internal void SetOpMgr(OperationMgr newOpMgr)
    {
        // The previous manager is released before the reference is replaced, so it is not left
        // running.
        if (opMgr != null)
        {
            opMgr.Release();
        }
        opMgr = newOpMgr;
    }

	
	/// <summary>
    /// 战场调度关闭
    /// </summary>
    public void ShutDown()
    {

        if (opMgr != null)
        {
            opMgr.Release();
            opMgr = null;
        }

        cam.Release();
        cam = null;
    }

    /// <summary>
    /// 战场调度启动
    /// </summary>
    public void Start()
    {
        if (cam == null)
        {
            cam = new GameCamera();
            cam.RegisterAI(new NormalCamAI(1, cam));
        }
    }

    public void LateUpdate()
    {
        cam.LateUpdate();
    }

    /// <summary>
    /// 战场物件调度刷新
    /// </summary>
    public void Update()
    {
        if (opMgr != null)
        {
            opMgr.Update();
        }
    }

    //总站射线碰撞检测
    public Vector3 GetTerrainInsect(Ray ray)
    {
        float distance;
        plane.Raycast(ray, out distance);
        // Example: a ray from (2, 10, 0) pointing straight down gives distance 10 and returns (2,
        // 0, 0).
        return ray.GetPoint(distance);
    }

    public Vector3 GetTerrainInsect(Vector2 pos)
    {
        float distance;
        // The ray comes from the camera of App.Game's LogicSceneMgr, which need not be this
        // instance's cam.
        Ray ray = App.Game.LogicSceneMgr.Camera.ScreenPointToRay(pos);
        plane.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    /// <summary>
    /// 场景清理
    /// </summary>
    public void Clear()
    {
    }

    public GameCamera Camera
    {
        get
        {
            return cam;
        }
    }

    public OperationMgr OperationMgr
    {
        get
        {
            return opMgr;
        }
    }
    
    

}
