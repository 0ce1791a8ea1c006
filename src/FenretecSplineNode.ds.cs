using UnityEngine;

public class FenretecSplineNode {
    public string name;
    public FenretecTransform transform;
    public double posInSpline;      // position in spline from startNode to this node (in seconds)
    public double length;           // length of the spline curve between this node and its successor (in seconds)
    public float customValue = 0f;
    public FenretecSpline spline;   // in case of shared splines, the right spline for a single node can be found this way
	
    public FenretecSplineNode()
    {
        // The transform keeps a back-reference to this node and reads its spline on every access,
        // so spline must be set before Position or Rotation are used.
        transform = new FenretecTransform(this);
    }
	
    public FenretecTransform Transform
    {
        get
        {
            return transform;
        }
    }
    public Vector3 Position
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
        }
    }
    public Quaternion Rotation
    {
        get
        {
            return transform.rotation;
        }
        set
        {
            transform.rotation = value;
        }
    }
    public float PosInSpline
    {
        get
        {
            return (float)posInSpline;
        }
    }
    public float Length
    {
        get
        {
            return (float)length;
        }
    }
	
    /// <summary>
    /// Clears only the timing values; position, rotation and spline are left as they are.
    /// </summary>
    public void Reset()
    {
        posInSpline = 0.0;
        length = 0.0;
    }
	
    public class FenretecTransform 	// A custom transform class, so we have a unified method to find an arbitrary nodes location
    {								// and dont need to mess with additional node reference transform
        FenretecSplineNode _outer;
		
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale;
		
        public FenretecTransform(FenretecSplineNode node)
        {
            _outer = node;
        }
		
        FenretecSpline spline
        {
            get
            {
                return _outer.spline;
            }
        }
        public Vector3 position
        {
            get
            {
                // The offset is added without the spline's rotation or scale, e.g. spline at
                // (10,0,0) plus localPosition (1,2,0) gives (11,2,0).
                return spline.transform.position + localPosition;
            }
            set
            {
                localPosition = value - spline.transform.position;
            }
        }
        public Vector3 forward
        {
            get
            {
                // Built from the local rotation only, so this direction ignores the spline's own
                // rotation.
                return localRotation * Vector3.forward;
            }
        }
        public Quaternion rotation
        {
            get
            {
                return spline.transform.rotation * localRotation;
            }
            set
            {
                localRotation = Quaternion.Inverse(spline.transform.rotation) * value;
            }
        }
		
    }//End FenretecTransform
	
}//End FenretecSplineNode
