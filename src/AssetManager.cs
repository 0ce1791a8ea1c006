/*
 * Applies the player's saved shoe and board choices to tagged scene objects, and builds standalone
 * board and shoe models for callers. Initialize finds the scene objects by tag and then runs
 * LoadUpStoredPlayerGear. That method reads the stored paths from PlayerManager, falls back to the
 * menu managers' random paths, and loads each prefab from Resources. It instantiates the prefab
 * briefly to read its ShoeDisplayItem or BoardDisplayItem, copies the materials and meshes onto
 * the scene objects, then destroys the copy. LoadReturnBoard and GetShoe instead detach one part
 * of a temporary instance and hand it to the caller.
 */
using System;
using UnityEngine;

public class AssetManager : MonoBehaviour
{
	/// <summary>
	/// Chooses which of the ShoeDisplayItem's two transforms GetShoe detaches.
	/// </summary>
	private enum LeftRight
	{
		left = 0,
		right = 1
	}

	/// <summary>
	/// Raised with false at the end of LoadUpStoredPlayerGear, and only when the board prefab has a
	/// BoardDisplayItem.
	/// </summary>
	public Action<bool> onAssetsLoaded;

	/// <summary>
	/// These stock meshes are put on the shoe MeshColliders whatever shoe is chosen, so the
	/// collision shape does not follow the visual mesh.
	/// </summary>
	public Mesh stockLeftShoeColliderMesh;

	public Mesh stockRightShoeColliderMesh;

	public ShoeMenuManager shoeMenuManager;

	public BoardMenuManager boardMenuManager;

	public GameObject leftShoe;

	public GameObject rightShoe;

	public GameObject board;

	public GameObject frontTruck;

	public GameObject rearTruck;

	/// <summary>
	/// Filled with every object tagged wheelMesh, and each one receives the same wheel material.
	/// </summary>
	public GameObject[] wheels;

	private static AssetManager _instance = null;

	public static AssetManager Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// Read from the menu manager on every access, so it reflects whatever randomShoePath holds at
	/// that moment.
	/// </summary>
	public string defaultShoePath
	{
		get
		{
			return shoeMenuManager.randomShoePath;
		}
	}

	public string defaultBoardPath
	{
		get
		{
			return boardMenuManager.randomBoardPath;
		}
	}

	/// <summary>
	/// Reads PlayerManager's static selection live, so after shoeSelection is assigned this
	/// property returns the new value.
	/// </summary>
	public string currentShoePath
	{
		get
		{
			return PlayerManager.shoeSelection;
		}
	}

	public string currentBoardPath
	{
		get
		{
			return PlayerManager.boardSelection;
		}
	}

	/// <summary>
	/// Must run before LoadUpShoes or LoadUpBoard, because those methods use the objects found
	/// here; FindWithTag yields null when nothing carries the tag.
	/// </summary>
	public void Initialize()
	{
		Debug.Log("Initialize : AssetManager");
		board = GameObject.FindWithTag("boardMesh");
		frontTruck = GameObject.FindWithTag("frontTruckMesh");
		rearTruck = GameObject.FindWithTag("rearTruckMesh");
		wheels = GameObject.FindGameObjectsWithTag("wheelMesh");
		leftShoe = GameObject.FindWithTag("leftShoe");
		rightShoe = GameObject.FindWithTag("rightShoe");
		LoadUpStoredPlayerGear();
	}

	/// <summary>
	/// Resolves each path in two stages. A null or empty selection is replaced by the default and
	/// marked purchased. A selection whose prefab Resources.Load cannot find is replaced the same
	/// way and loaded again. For example, a stored shoe path naming a removed prefab loads as null,
	/// so shoeSelection becomes defaultShoePath.
	/// </summary>
	private void LoadUpStoredPlayerGear()
	{
		if (currentShoePath == string.Empty || currentShoePath == null)
		{
			PlayerManager.shoeSelection = defaultShoePath;
			PlayerManager.SetGearPurchased(currentShoePath);
		}
		GameObject shoeResource = (GameObject)Resources.Load(currentShoePath);
		if (shoeResource == null)
		{
			PlayerManager.shoeSelection = defaultShoePath;
			PlayerManager.SetGearPurchased(currentShoePath);
			shoeResource = (GameObject)Resources.Load(currentShoePath);
		}
		// The instance exists only so its display component can be read; Destroy removes it once
		// the values have been copied.
		GameObject tempShoe = (GameObject)UnityEngine.Object.Instantiate(shoeResource, Vector3.zero, Quaternion.identity);
		ShoeDisplayItem shoeDisplayItem = tempShoe.GetComponent<ShoeDisplayItem>();
		LoadUpShoes(shoeDisplayItem);
		UnityEngine.Object.Destroy(tempShoe);
		if (currentBoardPath == string.Empty || currentBoardPath == null)
		{
			PlayerManager.boardSelection = defaultBoardPath;
			PlayerManager.SetGearPurchased(currentBoardPath);
		}
		GameObject boardResource = (GameObject)Resources.Load(currentBoardPath);
		if (boardResource == null)
		{
			PlayerManager.boardSelection = defaultBoardPath;
			PlayerManager.SetGearPurchased(currentBoardPath);
			boardResource = (GameObject)Resources.Load(currentBoardPath);
		}
		GameObject tempBoard = (GameObject)UnityEngine.Object.Instantiate(boardResource, Vector3.zero, Quaternion.identity);
		BoardDisplayItem boardDisplayItem = tempBoard.GetComponent<BoardDisplayItem>();
		// Without a BoardDisplayItem the method logs, discards the instance and returns early, so
		// onAssetsLoaded is not raised.
		if (boardDisplayItem == null)
		{
			CloudManager.Instance.RemoteLog("AssetManager.LoadUpStoredPlayerGear() null boardDisplayItem 1. currentBoardPath:" + currentBoardPath + " boardResource null?" + (boardResource == null) + " tempBoard null?" + (tempBoard == null));
			UnityEngine.Object.Destroy(tempBoard);
			return;
		}
		LoadUpBoard(boardDisplayItem);
		UnityEngine.Object.Destroy(tempBoard);
		if (onAssetsLoaded != null)
		{
			onAssetsLoaded(false);
		}
	}

	/// <summary>
	/// Both shoes share one material but get their own foot's mesh.
	/// </summary>
	public void LoadUpShoes(ShoeDisplayItem shoeDisplayItem)
	{
		leftShoe.renderer.material = shoeDisplayItem.shoeMaterial;
		rightShoe.renderer.material = shoeDisplayItem.shoeMaterial;
		leftShoe.renderer.GetComponent<MeshFilter>().mesh = shoeDisplayItem.leftShoeMesh;
		rightShoe.renderer.GetComponent<MeshFilter>().mesh = shoeDisplayItem.rightShoeMesh;
		leftShoe.renderer.GetComponent<MeshCollider>().mesh = stockLeftShoeColliderMesh;
		rightShoe.renderer.GetComponent<MeshCollider>().mesh = stockRightShoeColliderMesh;
	}

	/// <summary>
	/// Checks run in order and the first null found is logged, leaving the board, trucks and wheels
	/// unchanged; the messages carry the caller's name LoadUpStoredPlayerGear.
	/// </summary>
	public void LoadUpBoard(BoardDisplayItem boardDisplayItem)
	{
		if (boardDisplayItem == null)
		{
			CloudManager.Instance.RemoteLog("AssetManager.LoadUpStoredPlayerGear() null boardDisplayItem 2. currentBoardPath:" + currentBoardPath);
		}
		else if (boardDisplayItem.gripMaterial == null)
		{
			CloudManager.Instance.RemoteLog("AssetManager.LoadUpStoredPlayerGear() null boardDisplayItem.gripMaterial. currentBoardPath:" + currentBoardPath);
		}
		else if (boardDisplayItem.boardMaterial == null)
		{
			CloudManager.Instance.RemoteLog("AssetManager.LoadUpStoredPlayerGear() null boardDisplayItem.boardMaterial. currentBoardPath:" + currentBoardPath);
		}
		else if (boardDisplayItem.truckMaterial == null)
		{
			CloudManager.Instance.RemoteLog("AssetManager.LoadUpStoredPlayerGear() null boardDisplayItem.truckMaterial. currentBoardPath:" + currentBoardPath);
		}
		else if (boardDisplayItem.wheelMaterial == null)
		{
			CloudManager.Instance.RemoteLog("AssetManager.LoadUpStoredPlayerGear() null boardDisplayItem.wheelMaterial. currentBoardPath:" + currentBoardPath);
		}
		else if (board == null)
		{
			CloudManager.Instance.RemoteLog("AssetManager.LoadUpStoredPlayerGear() null  board. currentBoardPath:" + currentBoardPath);
		}
		else if (board.renderer == null)
		{
			CloudManager.Instance.RemoteLog("AssetManager.LoadUpStoredPlayerGear() null  board.renderer. currentBoardPath:" + currentBoardPath);
		}
		else if (frontTruck == null)
		{
			CloudManager.Instance.RemoteLog("AssetManager.LoadUpStoredPlayerGear() null  frontTruck. currentBoardPath:" + currentBoardPath);
		}
		else if (frontTruck.renderer == null)
		{
			CloudManager.Instance.RemoteLog("AssetManager.LoadUpStoredPlayerGear() null  frontTruck.renderer. currentBoardPath:" + currentBoardPath);
		}
		else if (rearTruck == null)
		{
			CloudManager.Instance.RemoteLog("AssetManager.LoadUpStoredPlayerGear() null  rearTruck. currentBoardPath:" + currentBoardPath);
		}
		else if (rearTruck.renderer == null)
		{
			CloudManager.Instance.RemoteLog("AssetManager.LoadUpStoredPlayerGear() null  rearTruck.renderer. currentBoardPath:" + currentBoardPath);
		}
		else
		{
			// The new array matches the renderer's current slot count; slot 0 takes the grip and
			// slot 1 the deck. The whole array is assigned back because editing the array read
			// from renderer.materials does not change the renderer.
			Material[] boardMaterials = new Material[board.renderer.materials.Length];
			boardMaterials[0] = boardDisplayItem.gripMaterial;
			boardMaterials[1] = boardDisplayItem.boardMaterial;
			board.renderer.materials = boardMaterials;
			frontTruck.renderer.material = boardDisplayItem.truckMaterial;
			rearTruck.renderer.material = boardDisplayItem.truckMaterial;
			foreach (GameObject wheel in wheels)
			{
				wheel.renderer.material = boardDisplayItem.wheelMaterial;
			}
		}
	}

	public Transform LoadReturnBoard(string boardPath)
	{
		GameObject boardResource = (GameObject)Resources.Load(boardPath);
		if (boardResource == null)
		{
			// An unloadable path is turned into a random board derived from that path string.
			boardResource = (GameObject)Resources.Load(UIManager.Instance.M20Manager.boardMenuManager.randomBoardPathFromSeedStr(boardPath));
		}
		// The layer is set on the prefab asset before instantiation, so the copy inherits it.
		ItemMenu.SetLayerRecursively(boardResource, 31);
		GameObject tempBoard = (GameObject)UnityEngine.Object.Instantiate(boardResource, Vector3.zero, Quaternion.identity);
		Transform boardTransform = tempBoard.GetComponent<BoardDisplayItem>().boardTransform;
		TurnOnLightProbes(boardTransform);
		// The caller owns this pivot; it starts at the board's pose, and the board is then lowered
		// by a fixed amount in the pivot's local space.
		GameObject pivot = new GameObject();
		pivot.transform.position = boardTransform.position;
		pivot.transform.rotation = boardTransform.rotation;
		boardTransform.parent = pivot.transform;
		boardTransform.localPosition = new Vector3(0f, -0.08921897f, 0f);
		// The board transform now belongs to the pivot, so destroying the temporary instance
		// leaves it alive.
		UnityEngine.Object.Destroy(tempBoard);
		return pivot.transform;
	}

	/// <summary>
	/// Passing true also reaches inactive child renderers.
	/// </summary>
	private void TurnOnLightProbes(Transform node)
	{
		foreach (MeshRenderer meshRenderer in node.gameObject.GetComponentsInChildren<MeshRenderer>(true))
		{
			meshRenderer.useLightProbes = true;
		}
	}

	public Transform LoadReturnLeftShoe(string shoePath)
	{
		return GetShoe(LeftRight.left, shoePath);
	}

	public Transform LoadReturnRightShoe(string shoePath)
	{
		return GetShoe(LeftRight.right, shoePath);
	}

	/// <summary>
	/// Loads like LoadReturnBoard but adds no pivot. Clearing the parent detaches the chosen shoe
	/// so that it survives the Destroy of its temporary instance.
	/// </summary>
	private Transform GetShoe(LeftRight leftRight, string shoePath)
	{
		GameObject shoeResource = (GameObject)Resources.Load(shoePath);
		if (shoeResource == null)
		{
			shoeResource = (GameObject)Resources.Load(UIManager.Instance.M20Manager.shoeMenuManager.randomShoePathFromSeedStr(shoePath));
		}
		ItemMenu.SetLayerRecursively(shoeResource, 31);
		GameObject tempShoe = (GameObject)UnityEngine.Object.Instantiate(shoeResource, Vector3.zero, Quaternion.identity);
		Transform shoeTransform;
		if (leftRight == LeftRight.left)
		{
			shoeTransform = tempShoe.GetComponent<ShoeDisplayItem>().leftShoeTransform;
		}
		else
		{
			shoeTransform = tempShoe.GetComponent<ShoeDisplayItem>().rightShoeTransform;
		}
		TurnOnLightProbes(shoeTransform);
		shoeTransform.parent = null;
		UnityEngine.Object.Destroy(tempShoe);
		return shoeTransform;
	}

	private void Awake()
	{
		// The first AssetManager to wake becomes Instance, and later ones never replace it.
		if (_instance == null)
		{
			_instance = this;
		}
	}
}
