// This script when attached to a GameObject will create a mesh based on either the textures dimensions or a custom set of dimensions. 
// This is especially useful for GUI Development

using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class PlaneMesh : MonoBehaviour {
    public bool PixelPerfect = false; //use reference values with pixels insted of screen coordinate scaling
    public bool TextureSize = false; //get the size from the texture instead of from the width and height variables;
    public Camera guiCamera; // the gui camera
    public float Width = 1.0f; //if you enable texture size then this field will be overridden
    public float Height = 1.0f; //if you enable texture size then this field will be overridden
    public float RefScreenWidth = 480; //reference resolution that determines the size of the texture in pixel perfect mode only
    public float RefScreenHeight = 800;//reference resolution that determines the size of the texture in pixel perfect mode only
    public float actualWidth = 1.0f; // Width of the plane mesh in game coordinates
    public float actualHeight = 1.0f;// Height of the plane mesh in game coordinates
    Vector2 currentSize = new Vector2(1.0f, 1.0f);//byproduct size
    Vector3 cameraSize = new Vector3(0, 0, 0);
    
	/// <summary>
	/// Builds a quad centred on the pivot; Width and Height are used as local units unless a GUI
	/// camera rescales them.
	/// </summary>
	public void addMesh() {
        MeshFilter mf = (MeshFilter)gameObject.GetComponent(typeof(MeshFilter));
        //clean up any old mesh
        if (mf.sharedMesh != null)
        {
            // Drops the previous mesh so repeated calls don't pile up meshes.
            DestroyImmediate(mf.sharedMesh);            
        }
        //Define the points of the mesh and it's maps.
        //The system works like a normal Polygon mesh.
        Vector3[] vert = new Vector3[4];
        Vector3[] norm = new Vector3[4];
        Vector2[] uv = new Vector2[4];
        int[] tris = new int[6];
        float w = Width, h = Height;
        
        Texture t = (renderer != null && renderer.sharedMaterial != null) ? renderer.sharedMaterial.mainTexture : null;
        
        if (guiCamera != null)
        {
            // Without a GUI camera, Width and Height apply as they are, even with TextureSize set.
            if (PixelPerfect || ((TextureSize) && (t != null)))
            {
            float rsy = RefScreenHeight; 
            float ch = 1;
            
            if (TextureSize && t != null)
            {
                w = t.width;
                h = t.height;
            }
            if (guiCamera.isOrthoGraphic)
            {
                ch = guiCamera.orthographicSize *2;
            }
            else
            {
                Vector3 dist = transform.position - guiCamera.gameObject.transform.position;
                // Depth along the camera's view axis, not straight-line distance.
                float z = Mathf.Abs(Vector3.Dot(dist, guiCamera.gameObject.transform.forward));
                // Visible height at depth z is 2·z·tan(fov/2); fov 60 at z 10 gives about 11.5
                // units.
                ch = Mathf.Tan(Mathf.Deg2Rad * guiCamera.fov * 0.5f) * z*2;

            }
             // Reference pixels become world units by height alone, keeping aspect; ch 10,
             // RefScreenHeight 800 and 240 pixels give 3 units.
             w = ch * (w / rsy);
            h = ch * (h / rsy);
            actualWidth = w;
            actualHeight = h;
            cameraSize.x = Screen.width;
            cameraSize.y = Screen.height;
            cameraSize.z = guiCamera.fov;
            }
        }
        vert[0] = new Vector3(-w * 0.5f, h * 0.5f, 0);
        vert[1] = new Vector3(-w * 0.5f, -h * 0.5f, 0);
        vert[2] = new Vector3(w * 0.5f, -h * 0.5f, 0);
        vert[3] = new Vector3(w * 0.5f, h * 0.5f, 0);

        norm[0] = new Vector3(0, 0, -1);
        norm[1] = new Vector3(0, 0, -1);
        norm[2] = new Vector3(0, 0, -1);
        norm[3] = new Vector3(0, 0, -1);

        uv[0] = new Vector2(0.0f, 1.0f);
        uv[1] = new Vector2(0.0f, 0.0f);
        uv[2] = new Vector2(1.0f, 0.0f);
        uv[3] = new Vector2(1.0f, 1.0f);

        tris[0] = 0;
        // Clockwise seen from -z, the side Unity renders and the normals face.
        tris[1] = 2;
        tris[2] = 1;
        tris[3] = 0;
        tris[4] = 3;
        tris[5] = 2;

        Mesh _mesh = new Mesh();

        _mesh.vertices = vert;
        _mesh.normals = norm;
        _mesh.uv = uv;
        _mesh.triangles = tris;
        mf.sharedMesh = _mesh;
        if (GetComponent<BoxCollider>())
        {
            // Collider.bounds is a copy, so the box's own centre and size take the encapsulated quad.
            BoxCollider box = GetComponent<BoxCollider>();
            Bounds bounds = new Bounds(box.center, box.size);
            bounds.Encapsulate(_mesh.bounds);
            box.center = bounds.center;
            box.size = bounds.size;
        }
        currentSize.x = Width;
        currentSize.y = Height;
    }




	// Use this for initialization
	void Start () {
        addMesh();
        

	}
	
	// Update is called once per frame
	void Update () {
	}

    public void setMaterial(Material m)
    {
        // The mesh isn't rebuilt, so a new texture keeps the old quad size until addMesh runs
        // again.
        renderer.sharedMaterial = m;
    }
}
