// Stand-in for Com.LuisPedroFonseca.ProCamera2D.ProCamera2D and CameraTarget (ProCamera2D camera asset): follows the weighted mid-point of its targets.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [System.Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f;
        public float TargetInfluenceV = 1f;
        public Vector2 TargetOffset;
    }

    // Sits on the camera's GameObject; LateUpdate moves it (x and y) to the influence-weighted
    // average of the targets' positions plus offsets, then applies enabled numeric boundaries.
    // An axis no target has influence on is left alone. No smoothing.
    public class ProCamera2D : MonoBehaviour
    {
        static ProCamera2D instance;

        public static ProCamera2D Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<ProCamera2D>();
                return instance;
            }
        }

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        // Kept for callers; the stand-in follows without smoothing.
        public float HorizontalFollowSmoothness = 0.15f;

        void Awake()
        {
            instance = this;
        }

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f,
            float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            var target = new CameraTarget
            {
                TargetTransform = targetTransform,
                TargetInfluenceH = targetInfluenceH,
                TargetInfluenceV = targetInfluenceV,
                TargetOffset = targetOffset,
            };
            CameraTargets.Add(target);
            return target;
        }

        public CameraTarget RemoveCameraTarget(Transform targetTransform)
        {
            for (int i = 0; i < CameraTargets.Count; i++)
            {
                if (CameraTargets[i].TargetTransform == targetTransform)
                {
                    var target = CameraTargets[i];
                    CameraTargets.RemoveAt(i);
                    return target;
                }
            }
            return null;
        }

        public void MoveCameraInstantlyToPosition(Vector2 cameraPos)
        {
            var p = transform.position;
            transform.position = new Vector3(cameraPos.x, cameraPos.y, p.z);
        }

        void LateUpdate()
        {
            float x = 0, y = 0, h = 0, v = 0;
            foreach (var target in CameraTargets)
            {
                if (target == null || target.TargetTransform == null) continue;
                var pos = target.TargetTransform.position;
                x += (pos.x + target.TargetOffset.x) * target.TargetInfluenceH;
                h += target.TargetInfluenceH;
                y += (pos.y + target.TargetOffset.y) * target.TargetInfluenceV;
                v += target.TargetInfluenceV;
            }
            var p = transform.position;
            if (h > 0) p.x = x / h;
            if (v > 0) p.y = y / v;
            p = ProCamera2DNumericBoundaries.ClampAll(p, GetComponent<Camera>());
            transform.position = p;
        }
    }
}
