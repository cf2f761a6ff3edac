/*
 * Builds a character on this object's skeleton from a list of part elements, rebuilding it on each
 * Refresh. Refresh frees earlier generated objects, clones a material, copies the non-null
 * elements and picks the skin color. It then attaches link models to named skeleton nodes and
 * builds the skinned parts. With combine on, all merge-model parts become one skinned mesh
 * textured from a packed atlas; with it off, each model file keeps its own renderers, cached
 * across refreshes. The name-to-transform map built in Awake, _material, _skinColor and
 * _destroyableObjects are shared by every step, so material and skin color must be set before the
 * parts are built.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Multiparts/Multiparts")]
public class Multiparts : MonoBehaviour
{
	/// <summary>
	/// 텍스쳐를 업데이트 할때 밉맵을 함께 생성합니다.
	/// </summary>
	public static bool textureUpdateMipmaps = false;

	/// <summary>
	/// 텍스쳐를 업데이트 할때 Read/Write가능한 부분을 제외합니다.
	/// </summary>
	public static bool textureMakeNoLongerReadable = true;

	/// <summary>
	/// Used when the element list holds no SkinColorElement.
	/// </summary>
	public Color defaultSkinColor = Color.yellow;
	/// <summary>
	/// Cloned whenever Refresh gets a null material, including the first Refresh from Awake.
	/// </summary>
	public Material defaultMaterial;
	/// <summary>
	/// Cloned once for each link model, so link parts never share the skinned body's material.
	/// </summary>
	public Material defaultMaterialForLink;
	
	protected GameObject _gameObject;
	/// <summary>
	/// Skeleton root; any part bone whose name is not in _transforms is bound here.
	/// </summary>
	protected Transform _transfrom;
	protected Animation _animation;
	protected SkinnedMeshRenderer _smr;
	protected Color _skinColor;
	/// <summary>
	/// Per-instance clone: the shared material of _smr and the template for per-part material
	/// clones.
	/// </summary>
	protected Material _material;
	/// <summary>
	/// Filled once in Awake from every active transform under this object, including its own;
	/// Dictionary.Add throws on a repeated name, so transform names under this object must be
	/// unique.
	/// </summary>
	protected Dictionary<string, Transform> _transforms = new Dictionary<string, Transform>();
	protected List<MultipartsElement> _elements = new List<MultipartsElement>();
	/// <summary>
	/// Meshes, textures, materials and link instances generated by a build; all are destroyed by
	/// the next Refresh or by OnDestroy.
	/// </summary>
	protected List<Object> _destroyableObjects = new List<Object>();

	protected bool _combine = true;

	/// <summary>
	/// Read only when RefreshSkinnedModels runs, so a change takes effect on the next Refresh.
	/// </summary>
	public bool combine
	{
		get { return _combine; }
		set { _combine = value; }
	}

	public void Refresh(Material paramMaterial, MultipartsElement[] paramElements)
	{
		// Frees the previous build first. _skinModels is not cleared here, so with combine off,
		// renderers built for unchanged model files survive into the new build.
		Destroy();

		RefreshMaterial(paramMaterial);
		RefreshElement(paramElements);
		RefreshSkinColor();

		// Runs after RefreshSkinColor because link textures are tinted with _skinColor.
		NewLinkModel();
		RefreshSkinnedModels();
	}

	protected void Awake()
	{
		_gameObject = gameObject;
		_transfrom = transform;
		_animation = animation;
		_smr = _gameObject.GetComponent<SkinnedMeshRenderer>();

		// Includes this object's own transform; inactive children are left out because
		// includeInactive defaults to false.
		Transform[] allChildren = _gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform t in allChildren) {
			_transforms.Add(t.name, t);
		}

		if( null == _smr ) {
			_smr = _gameObject.AddComponent<SkinnedMeshRenderer>();
		}
		// Initial build with the default material and no parts.
		Refresh(null, null);
	}

	protected void OnDestroy()
	{
		Destroy();
	}

	protected void Destroy()
	{
		// Destroy(o) here resolves to UnityEngine.Object.Destroy, because this method's own
		// overload takes no arguments.
		foreach (Object o in _destroyableObjects) {
			Destroy(o);
		}
		// Cleared so the next call doesn't destroy the same objects again.
		_destroyableObjects.Clear();

		if (null != _material) {
			UnityEngine.Object.Destroy(_material);
		}
	}
	
	/// <summary>
	/// Collects blend layers in order, skin mask first and variation mask second, leaving out any
	/// null or empty name; with no masks, only the diffuse name and an empty array go to
	/// ResourceManager.
	/// </summary>
	public static Texture2D LoadTexture(string diff, string skin, Color skinColor, string var, Color varColor )
	{
		List<TextureBlendParam> paramList = new List<TextureBlendParam>();
		if( ! string.IsNullOrEmpty(skin) ) {
			paramList.Add( new TextureBlendParam( skin, skinColor ) );
		}
		if( ! string.IsNullOrEmpty(var)) {
			paramList.Add( new TextureBlendParam( var, varColor ) );
		}
		
		return ResourceManager.LoadTexture( diff, paramList.ToArray() );
	}

	/// <summary>
	/// One entry per model file when combine is off: the renderers taken from that model and one
	/// cloned material they all share.
	/// </summary>
	public struct SkinModelData
	{
		public SkinnedMeshRenderer[] renderers;
		public Material material;
	}


	/// <summary>
	/// parts
	/// </summary>
	protected Dictionary<string, SkinModelData> _skinModels = new Dictionary<string, SkinModelData>();

	/// <summary>
	/// Destroys each cached part's renderer objects and material, then empties the cache.
	/// </summary>
	protected void DestroySkinnedModels()
	{
		foreach (SkinModelData skinModelData in _skinModels.Values) {
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinModelData.renderers) {
				Destroy(skinnedMeshRenderer.gameObject);
			}
			Destroy(skinModelData.material);
		}
		_skinModels.Clear();
	}

	/// <summary>
	/// Keeps meshInstances, textures and vertexCounts aligned by index, one entry per part that
	/// contributed a mesh; the UV remap below depends on this alignment.
	/// </summary>
	protected void NewMergeModel()
	{
		DestroySkinnedModels();

		List<CombineInstance> meshInstances = new List<CombineInstance>();
		List<Transform> bones = new List<Transform>();
		List<Texture2D> textures = new List<Texture2D>();
		List<int> vertexCounts = new List<int>();
		
		foreach (MultipartsElement element in _elements) {
			MergeModelElement mergeModelElement = element as MergeModelElement;
			
			if (null == mergeModelElement) {
				continue;
			}
			
			GameObject go = GameObject.Instantiate(ResourceManager.LoadModel(mergeModelElement.modelFilename)) as GameObject;
			if (null == go) {
				continue;
			}

			Texture2D elementTexture = LoadTexture ( mergeModelElement.textureFilename, mergeModelElement.skinMaskFilename, _skinColor, mergeModelElement.variationMaskFilename, mergeModelElement.variationColor );
			// Only the first SkinnedMeshRenderer of each part is used, because of the break after
			// it is recorded.
			foreach (SkinnedMeshRenderer r in go.GetComponentsInChildren<SkinnedMeshRenderer>()) {
				Mesh mesh = r.sharedMesh;
				
				// A part with an empty mesh ends the whole build here, before any atlas or
				// combined mesh is made.
				if (mesh.vertexCount <= 0) {
					UnityEngine.Object.Destroy(go);
					return;
				}
				
				// A bone missing from this skeleton is bound to its root, so the bone list keeps the
				// order of the mesh's bind poses.
				foreach (Transform t in r.bones) {
					bones.Add(_transforms.ContainsKey(t.name) ? _transforms[t.name] : _transfrom);
				}
				
				// Only submesh 0 of each part is combined.
				meshInstances.Add (new CombineInstance()
				{
					mesh = mesh,
					subMeshIndex = 0
				});
				
				vertexCounts.Add(mesh.vertexCount);
				textures.Add(elementTexture);
				break;
			}
			
			// Extra MeshRenderers in the part are moved onto same-named skeleton nodes and each
			// gets its own material clone with the element texture.
			foreach (MeshRenderer renderer in go.GetComponentsInChildren<MeshRenderer>()) {

				// The same texture gets Apply once for each MeshRenderer. It stays readable, because
				// it is packed into the atlas below.
				TextureUtil.Apply( elementTexture, textureUpdateMipmaps, false );
				MergeMeshRenderer( renderer, elementTexture );
			}
			
			// Renderers that MergeMeshRenderer moved onto the skeleton survive this; anything
			// still under the instance is destroyed with it.
			UnityEngine.Object.Destroy(go);
		}
		
		// Starts at 0x0; PackTextures resizes it to fit the packed inputs.
		Texture2D resultTexture = new Texture2D(0, 0, TextureFormat.RGBA32, false);
		_destroyableObjects.Add( resultTexture );
		
		// Returns one rect in 0..1 UV space per input texture, in input order, with no padding.
		Rect[] uvTransformRects = resultTexture.PackTextures(textures.ToArray(), 0);
		TextureUtil.Apply( resultTexture, textureUpdateMipmaps, textureMakeNoLongerReadable );
		_material.mainTexture = resultTexture;
		
		Mesh resultMesh = new Mesh();
		_smr.sharedMesh = resultMesh;
		// With mergeSubMeshes true and useMatrices false, the parts become one submesh in their
		// own local space, and their vertices are appended in meshInstances order.
		_smr.sharedMesh.CombineMeshes(meshInstances.ToArray(), true, false);
		_smr.bones = bones.ToArray();

		_destroyableObjects.Add(resultMesh);

		// Walks the combined UVs in vertex order, squeezing each into its part's atlas rect.
		// Example: with parts of 3 and 2 vertices, vertices 0-2 use rect 0; after the third,
		// currentIndex 3 reaches 3, so vertices 3-4 use rect 1. A UV of (0.5, 0.5) in rect x
		// 0..0.5, y 0..1 becomes (0.25, 0.5).
		int currentIndex = 0, textureIndex = 0;
		List<UnityEngine.Vector2> resultUVs = new List<UnityEngine.Vector2>();
		foreach (UnityEngine.Vector2 uv in _smr.sharedMesh.uv) {
			UnityEngine.Vector2 newUv = new UnityEngine.Vector2(UnityEngine.Mathf.Lerp(uvTransformRects[textureIndex].xMin, uvTransformRects[textureIndex].xMax, uv.x), UnityEngine.Mathf.Lerp(uvTransformRects[textureIndex].yMin, uvTransformRects[textureIndex].yMax, uv.y));
			resultUVs.Add(newUv);
			
			currentIndex++;
			if (vertexCounts[textureIndex] <= currentIndex) {
				currentIndex = 0;
				textureIndex++;
			}
		}
		
		_smr.sharedMesh.uv = resultUVs.ToArray();
		UpdateBound( _smr );
	}
	
	/// <summary>
	/// Enables this component, so the next Update turns offscreen updating back off.
	/// </summary>
	private void UpdateBound(SkinnedMeshRenderer r )
	{
		r.updateWhenOffscreen = true;
		r.sharedMesh.RecalculateBounds();
		enabled = true;
	}

	/// <summary>
	/// Runs once after each UpdateBound: it clears updateWhenOffscreen on the merged renderer and
	/// every cached part renderer, then disables itself until the next UpdateBound.
	/// </summary>
	private void Update()
	{
		_smr.updateWhenOffscreen = false;
		foreach (SkinModelData skinModelData in _skinModels.Values) {

			foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinModelData.renderers) {
				skinnedMeshRenderer.updateWhenOffscreen = false;
			}
		}
		enabled = false;
		// 업데이트 최적화가 끝났으므로 Update가 호출되지 않는다.
	}

	/// <summary>
	/// Same build as NewMergeModel, but element textures come from LoadElementTexture, the element
	/// type is tested by tag, a missing model stops the build, and cached skinned models are left
	/// alone.
	/// </summary>
	protected void MergeModel()
	{
		List<CombineInstance> meshInstances = new List<CombineInstance>();
		List<Transform> bones = new List<Transform>();
		List<Texture2D> textures = new List<Texture2D>();
		List<int> vertexCounts = new List<int>();

		foreach (MultipartsElement element in _elements) {
			if (MultipartsElement.ElementType.MergeModel != element.GetElementType()) {
				continue;
			}

			// The cast throws InvalidCastException if a subclass reports MergeModel without being
			// a MergeModelElement.
			MergeModelElement mergeModelElement = (MergeModelElement)element;
			Texture2D elementTexture = LoadElementTexture(mergeModelElement.textureFilename, mergeModelElement.skinMaskFilename, mergeModelElement.variationMaskFilename, mergeModelElement.variationColor);

			bool useCache = false;

			GameObject go = GameObject.Instantiate (ResourceManager.LoadModel (mergeModelElement.modelFilename)) as GameObject;
			if (null == go) {
				Debug.LogError("모델 파일을 찾지 못했습니다.");
				return;
			}

			// MeshRenderer를 이용한 SkinnedMesh를 만들기 위해서 Mesh와 Bone의 Transform을 가지고 온다
			foreach (SkinnedMeshRenderer r in go.GetComponentsInChildren<SkinnedMeshRenderer>()) {
				Mesh mesh = r.sharedMesh;

				if (mesh.vertexCount <= 0) {
					Debug.LogError("SkinnedMeshRenderer의 Vertex가 없습니다.");
					UnityEngine.Object.Destroy(go);
					return;
				}

				foreach (Transform t in r.bones) {
					bones.Add(_transforms.ContainsKey(t.name) ? _transforms[t.name] : _transfrom);
				}

				meshInstances.Add (new CombineInstance()
                        {
					mesh = mesh,
					subMeshIndex = 0
				});

				vertexCounts.Add(mesh.vertexCount);
				textures.Add(elementTexture);
				break;
			}

			// Link용 SkinnedMesh를 만들기 위해서 Material의 Texture 정보를 저장
			foreach (MeshRenderer renderer in go.GetComponentsInChildren<MeshRenderer>()) {

				if (false == useCache) {
					TextureUtil.Apply( elementTexture, textureUpdateMipmaps, false );
				}
				MergeMeshRenderer(renderer, elementTexture);
			}

			UnityEngine.Object.Destroy(go);
		}

		Texture2D resultTexture = new Texture2D(0, 0, TextureFormat.RGBA32, false);
		_destroyableObjects.Add( resultTexture );
		// The atlas steps from here to UpdateBound match NewMergeModel, including the vertex-order
		// UV remap.
		Rect[] uvTransformRects = resultTexture.PackTextures(textures.ToArray(), 0);
		TextureUtil.Apply( resultTexture, textureUpdateMipmaps, textureMakeNoLongerReadable );
		_material.mainTexture = resultTexture;

		Mesh resultMesh = new Mesh();
		_smr.sharedMesh = resultMesh;
		_smr.sharedMesh.CombineMeshes(meshInstances.ToArray(), true, false);
		_smr.bones = bones.ToArray();

		_destroyableObjects.Add(resultMesh);

		int currentIndex = 0, textureIndex = 0;
		List<UnityEngine.Vector2> resultUVs = new List<UnityEngine.Vector2>();
		foreach (UnityEngine.Vector2 uv in _smr.sharedMesh.uv) {
			UnityEngine.Vector2 newUv = new UnityEngine.Vector2(UnityEngine.Mathf.Lerp(uvTransformRects[textureIndex].xMin, uvTransformRects[textureIndex].xMax, uv.x), UnityEngine.Mathf.Lerp(uvTransformRects[textureIndex].yMin, uvTransformRects[textureIndex].yMax, uv.y));
			resultUVs.Add(newUv);

			currentIndex++;
			if (vertexCounts[textureIndex] <= currentIndex) {
				currentIndex = 0;
				textureIndex++;
			}
		}

		_smr.sharedMesh.uv = resultUVs.ToArray();

		UpdateBound( _smr );
	}

	/// <summary>
	/// Moves a part's MeshRenderer onto the skeleton node named like its current parent. Assigning
	/// transform.parent keeps its world pose.
	/// </summary>
	protected void MergeMeshRenderer(MeshRenderer mr, Texture2D texture)
	{
		Transform t = mr.transform.parent;
		Transform parent = null;
		_transforms.TryGetValue(t.name, out parent);

		// When no match is found, the renderer stays under the part instance and is destroyed
		// along with it.
		if (null == parent) {
			Debug.LogError("부착 노드를 찾지 못했습니다.");
			return;
		}
		mr.transform.parent = parent;
		_destroyableObjects.Add(mr.gameObject);

		if (null != texture) {
			// Each renderer gets its own clone, so setting its texture leaves _material and the
			// atlas untouched.
			Material material = GameObject.Instantiate (_material) as Material;
			_destroyableObjects.Add(material);

			material.mainTexture = texture;
			mr.material = material;
		}
	}

	/// <summary>
	/// Cloning keeps texture changes off the material asset; the clone replaces the shared material
	/// of _smr.
	/// </summary>
	protected void RefreshMaterial(Material paramMaterial)
	{
		if (null != _material) {
			UnityEngine.Object.Destroy(_material);
		}

		if (null != paramMaterial) {
			_material = GameObject.Instantiate (paramMaterial) as Material;
		}
		else {
			_material = GameObject.Instantiate (defaultMaterial) as Material;
		}

		_smr.sharedMaterial = _material;
	}

	/// <summary>
	/// Keeps the given order and drops null entries; a null array leaves the list empty.
	/// </summary>
	protected void RefreshElement(MultipartsElement[] paramElements)
	{
		_elements.Clear();
		if (paramElements != null) {

			foreach (MultipartsElement element in paramElements) {
				if (element != null) {
					_elements.Add(element);
				}
			}
		}
	}

	/// <summary>
	/// The first SkinColorElement wins. With [MergeModel, SkinColor(red), SkinColor(blue)], the
	/// skin is red; with none, it is defaultSkinColor.
	/// </summary>
	protected void RefreshSkinColor()
	{
		foreach (MultipartsElement element in _elements) {
			if (MultipartsElement.ElementType.SkinColor == element.GetElementType()) {
				_skinColor = ((SkinColorElement)(element)).skinColor;
				return;
			}
		}

		_skinColor = defaultSkinColor;
	}

	/// <summary>
	/// With combine off, parts are updated by model file name: known files keep their renderers and
	/// only get a new texture, new files are built, and files no longer listed are destroyed. If
	/// two elements share a file name, they share one entry, and the later element's texture wins.
	/// </summary>
	protected void RefreshSkinnedModels()
	{
		if (combine) {
			NewMergeModel();
			return;
		}

		HashSet<string> updated = new HashSet<string>();
		List<string> toBeRemove = new List<string>();

		foreach (MultipartsElement element in _elements) {
			MergeModelElement mergeModelElement = element as MergeModelElement;

			if (null == mergeModelElement) {
				continue;
			}

			Texture2D elementTexture = LoadTexture ( mergeModelElement.textureFilename, mergeModelElement.skinMaskFilename, _skinColor, mergeModelElement.variationMaskFilename, mergeModelElement.variationColor );

			SkinModelData model;
			// A miss leaves model as a default struct, so its material is null and gets cloned
			// below.
			if (!_skinModels.TryGetValue(mergeModelElement.modelFilename, out model))
			{
				GameObject go = GameObject.Instantiate(ResourceManager.LoadModel(mergeModelElement.modelFilename)) as GameObject;
				if (null == go)
				{
					continue;
				}

				// Create material.
				if (null == model.material) {
					model.material = GameObject.Instantiate (_material) as Material;
				}

				// 특정 부위의 Renderer를 가지고 온다
				model.renderers = go.GetComponentsInChildren<SkinnedMeshRenderer>();

				foreach (SkinnedMeshRenderer renderer in model.renderers)
				{
					// Moving the renderer under this object keeps it alive when the model instance
					// is destroyed below.
					renderer.transform.parent = transform;
					Transform[] bones = new Transform[renderer.bones.Length];

					for (var i = 0; i < renderer.bones.Length; i++)
					{
						string name = renderer.bones[i].name;
						// A part bone with no same-named transform on this skeleton is bound to its
						// root.
						bones[i] = _transforms.ContainsKey(name) ? _transforms[name] : _transfrom;
					}

					renderer.bones = bones;
					// 모델 다중 부착을 위해 모델의 이름을 파일 명으로 바꿔줌
					renderer.name = mergeModelElement.modelFilename;

					// Other children go back to the model instance so they are destroyed with it;
					// the loop runs from the end because each reparenting shifts later child
					// indices.
					for (int j = renderer.transform.childCount - 1; j >= 0; j--)
					{
						Transform child = renderer.transform.GetChild(j);
						child.parent = go.transform;
					}

					// SkinnedMeshRenderer의 특성상 영역 밖에 카메라가 존재하면 Culling되므로 영역을 넓히는 작업
					UpdateBound( renderer );

					// Direct Light를 받기 위해서 Material을 동일하게 설정한다.
					renderer.sharedMaterial = model.material;
				}

				_skinModels.Add(mergeModelElement.modelFilename, model);

				CommonAction.SafeDestroy(go);
			}

			model.material.mainTexture = elementTexture;
			updated.Add(mergeModelElement.modelFilename);
		}

		// Names are collected first because removing from a Dictionary while enumerating its Keys
		// throws InvalidOperationException.
		foreach (string modelName in _skinModels.Keys)
		{
			if (updated.Contains(modelName))
			{
				continue;
			}

			toBeRemove.Add(modelName);
		}

		foreach (string modelName in toBeRemove)
		{
			SkinModelData skinModelData = _skinModels[modelName];
			foreach (SkinnedMeshRenderer r in skinModelData.renderers)
			{
				Destroy(r.gameObject);
			}
			Destroy(skinModelData.material);
			_skinModels.Remove(modelName);
		}
	}
	
	/// <summary>
	/// For each LinkModelElement, instantiates the model, gives all of its MeshRenderers one tinted
	/// clone of defaultMaterialForLink, and snaps it onto the named node with an identity local
	/// transform.
	/// </summary>
	protected void NewLinkModel()
	{
		foreach (MultipartsElement element in _elements) {
			LinkModelElement linkModelElement = element as LinkModelElement;
			
			if (null == linkModelElement) {
				continue;
			}
			
			GameObject go = GameObject.Instantiate(ResourceManager.LoadModel(linkModelElement.modelFilename)) as GameObject;
			if (null == go) {
				continue;
			}
			_destroyableObjects.Add(go);
			
			Material material = GameObject.Instantiate (defaultMaterialForLink) as Material;
			_destroyableObjects.Add(material);
			
			// Create texture.
			material.mainTexture = LoadTexture (linkModelElement.textureFilename, linkModelElement.skinMaskFilename, _skinColor, linkModelElement.variationMaskFilename, linkModelElement.variationColor);

			foreach (MeshRenderer renderer in go.GetComponentsInChildren<MeshRenderer>()) {
				renderer.sharedMaterial = material;
			}

			Transform t = null;
			// TryGetValue leaves t null when no transform has that name.
			_transforms.TryGetValue(linkModelElement.parentNodeName, out t);
			
			if (null == t) {
				Debug.LogError("부착 노드를 찾지 못했습니다.");
				// Later link elements are still attached. This instance stays unparented but is
				// still destroyed later.
				continue;
			}
			
			go.transform.parent = t;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// Link variant that builds textures through LoadElementTexture; a missing model stops every
	/// remaining link element.
	/// </summary>
	protected void LinkModel()
	{
		// 모델을 가지고 온다
		foreach (MultipartsElement element in _elements) {
			if (MultipartsElement.ElementType.LinkModel != element.GetElementType()) {
				continue;
			}
			
			LinkModelElement linkModelElement = (LinkModelElement)element;
			GameObject go = GameObject.Instantiate(ResourceManager.LoadModel(linkModelElement.modelFilename)) as GameObject;
			_destroyableObjects.Add(go);
			
			if (null == go) {
				Debug.LogError("모델 파일을 찾지 못했습니다.");
				return;
			}
			
			Material material = GameObject.Instantiate (defaultMaterialForLink) as Material;
			_destroyableObjects.Add(material);
			
			// Create texture.
			Texture2D elementTexture = LoadElementTexture(linkModelElement.textureFilename, linkModelElement.skinMaskFilename, linkModelElement.variationMaskFilename, linkModelElement.variationColor);
			TextureUtil.Apply( elementTexture, textureUpdateMipmaps, textureMakeNoLongerReadable );
			material.mainTexture = elementTexture;
			
			// Link용 SkinnedMesh를 만들기 위해서 Material의 Texture 정보를 저장
			foreach (MeshRenderer renderer in go.GetComponentsInChildren<MeshRenderer>()) {
				renderer.sharedMaterial = material;
			}
			
			Transform t = null;
			_transforms.TryGetValue(linkModelElement.parentNodeName, out t);
			
			if (null == t) {
				Debug.LogError("부착 노드를 찾지 못했습니다.");
				continue;
			}
			
			go.transform.parent = t;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// Applies the variation mask first and the skin mask second, each through MergeTexture. The
	/// intermediate variation result is destroyed when a skin pass follows, and the final merged
	/// texture is tracked for destruction. Returns null if any named file fails to load; with no
	/// masks, it returns the loaded diffuse untracked.
	/// </summary>
	protected Texture2D LoadElementTexture(string textureFilename, string skinMaskFilename, string variationMaskFilename, Color variationColor)
	{
		Texture2D elementTexture = TextureUtil.Load(textureFilename);
		if (null == elementTexture) {
			Debug.LogError("Diffuse Texture Load Fail : " + textureFilename);
			return null;
		}
		
		Texture2D variationTexture = null;
		if (null != variationMaskFilename && variationMaskFilename.Length > 0) {
			Texture2D varitaionMaskTexture = TextureUtil.Load(variationMaskFilename);
			if (null == varitaionMaskTexture) {
				Debug.LogError("Variation Mask Texture Load Fail : " + variationMaskFilename);
				return null;
			}
			
			variationTexture = MergeTexture( elementTexture, varitaionMaskTexture, variationColor );
			elementTexture = variationTexture;
		}
		
		Texture2D skinTexture = null;
		if (null != skinMaskFilename && skinMaskFilename.Length > 0) {
			Texture2D skinMaskTexture = TextureUtil.Load(skinMaskFilename);
			if (null == skinMaskTexture) {
				Debug.LogError("Skin Mask Texture Load Fail: " + skinMaskFilename);
				return null;
			}
			
			skinTexture = MergeTexture( elementTexture, skinMaskTexture, _skinColor );
			elementTexture = skinTexture;
		}
		
		if (null != skinTexture) {
			_destroyableObjects.Add(skinTexture);
			if (null != variationTexture) {
				Object.Destroy(variationTexture);
			}
		}
		else if ( null != variationTexture ) {
			_destroyableObjects.Add(variationTexture);
		}
		
		return elementTexture;
	}
	
	/// <summary>
	/// For each pixel, blends from the original toward color times the original by the mask's
	/// alpha. Example: red 0.8, tint red 0.5, mask alpha 0.5 gives Lerp(0.8, 0.4, 0.5) = 0.6. Alpha
	/// 0 keeps the pixel, and the diffuse alpha is kept. Both inputs must be readable and the same
	/// size.
	/// </summary>
	protected static Texture2D MergeTexture(Texture2D elementTexture, Texture2D maskTexture, Color color)
	{
		if (null == elementTexture || null == maskTexture) {
			Debug.LogError("No Texture");
			return null;
		}
		
		if ( elementTexture.width != maskTexture.width || elementTexture.height != maskTexture.height ) {
			Debug.LogError("텍스쳐의 크기정보가 맞지않으면 사용할수 없습니다.");
			return null;
		}
		
		Texture2D tex = new Texture2D( elementTexture.width, elementTexture.height, TextureFormat.ARGB32, false );
		
		int width = tex.width;
		int height = tex.height;
		
		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				Color dstColor = elementTexture.GetPixel(x, y);
				Color mskColor = maskTexture.GetPixel(x, y);
				Color resultColor;

				resultColor = new Color();
				resultColor.r = UnityEngine.Mathf.Lerp(dstColor.r, color.r * dstColor.r, mskColor.a);
				resultColor.g = UnityEngine.Mathf.Lerp(dstColor.g, color.g * dstColor.g, mskColor.a);
				resultColor.b = UnityEngine.Mathf.Lerp(dstColor.b, color.b * dstColor.b, mskColor.a);
				resultColor.a = dstColor.a;
				tex.SetPixel(x, y, resultColor);
			}
		}
		
		// No mipmaps, and the result stays readable, so it can be merged again.
		tex.Apply( false, false );
		return tex;
	}
}
