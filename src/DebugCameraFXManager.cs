/*
 * Steps through a fixed list of camera filter components for debug viewing. Start resolves each
 * name in AllFilters to a type, adds one disabled instance of each to the main camera, and
 * registers a toggle with MoonBug. NextFilter and PrevFilter then enable one filter at a time, and
 * ClearFilter turns it off. _currentFilter holds the enabled entry's index, or -1 for none. Every
 * method looks components up again by the same names, so it relies on Start having added them.
 */
using UnityEngine;

public class DebugCameraFXManager : SingletonMonoBehaviour<DebugCameraFXManager>
{
	bool m_IsActive = false;
	/// <summary>
	/// Entries are component type names: Start resolves each with Type.GetType, and later calls use
	/// GetComponent with the same string, so each name must match its class exactly.
	/// </summary>
	string[] AllFilters = new string[]{"CameraFilterPack_AAA_SuperHexagon", "CameraFilterPack_AAA_WaterDrop", "CameraFilterPack_Blur_Bloom", "CameraFilterPack_Blur_Blurry", 
		"CameraFilterPack_Blur_DitherOffset",  "CameraFilterPack_Blur_Dithering2x2",  "CameraFilterPack_Blur_Focus",  "CameraFilterPack_Blur_GaussianBlur",  "CameraFilterPack_Blur_Movie",  "CameraFilterPack_Blur_Noise",  
		"CameraFilterPack_Blur_Regular",  "CameraFilterPack_Blur_Steam",  "CameraFilterPack_Color_BrightContrastSaturation",  "CameraFilterPack_Color_Chromatic_Aberration",  
		"CameraFilterPack_Color_Contrast",  "CameraFilterPack_Color_GrayScale",  "CameraFilterPack_Color_Invert",  "CameraFilterPack_Color_Noise",  "CameraFilterPack_Color_RGB",  "CameraFilterPack_Color_Sepia",  "CameraFilterPack_Color_Switching",  
		"CameraFilterPack_Colors_Brightness",  "CameraFilterPack_Colors_HSV",  "CameraFilterPack_Colors_HUE_Rotate",  "CameraFilterPack_Colors_Threshold",  "CameraFilterPack_Distortion_BigFace",  "CameraFilterPack_Distortion_BlackHole",  
		"CameraFilterPack_Distortion_Dream",  "CameraFilterPack_Distortion_Dream2",  "CameraFilterPack_Distortion_FishEye",  "CameraFilterPack_Distortion_Flag",  "CameraFilterPack_Distortion_Half_Sphere",  "CameraFilterPack_Distortion_Heat",  
		"CameraFilterPack_Distortion_Lens",  "CameraFilterPack_Distortion_Noise",  "CameraFilterPack_Distortion_Water_Drop",  "CameraFilterPack_Distortion_Wave_Horizontal",  "CameraFilterPack_Drawing_CellShading",  
		"CameraFilterPack_Drawing_CellShading2",  "CameraFilterPack_Drawing_Comics",  "CameraFilterPack_Drawing_Crosshatch",  "CameraFilterPack_Drawing_Halftone",  "CameraFilterPack_Drawing_Laplacian",  "CameraFilterPack_Drawing_Manga",  
		"CameraFilterPack_Drawing_Manga2",  "CameraFilterPack_Drawing_Manga3",  "CameraFilterPack_Drawing_Manga4",  "CameraFilterPack_Drawing_Manga5",  "CameraFilterPack_Drawing_Manga_Color",  "CameraFilterPack_Drawing_Toon",  
		"CameraFilterPack_Edge_BlackLine",  "CameraFilterPack_Edge_Edge_filter",  "CameraFilterPack_Edge_Golden",  "CameraFilterPack_Edge_Neon",  "CameraFilterPack_Edge_Sigmoid",  "CameraFilterPack_Edge_Sobel",  
		"CameraFilterPack_FX_8bits",  "CameraFilterPack_FX_8bits_gb",  "CameraFilterPack_FX_Ascii",  "CameraFilterPack_FX_Dot_Circle",  "CameraFilterPack_FX_Drunk",  
		"CameraFilterPack_FX_Funk",  "CameraFilterPack_FX_Grid",  "CameraFilterPack_FX_Hexagon",  "CameraFilterPack_FX_Hexagon_Black",  "CameraFilterPack_FX_InverChromiLum",  
		"CameraFilterPack_FX_Mirror",  "CameraFilterPack_FX_Psycho",  "CameraFilterPack_FX_Spot",  "CameraFilterPack_FX_ZebraColor",  "CameraFilterPack_FX_superDot",  "CameraFilterPack_Oculus_NightVision1",  
		"CameraFilterPack_Oculus_NightVision2",  "CameraFilterPack_Oculus_NightVision3",  "CameraFilterPack_Pixelisation_OilPaint",  "CameraFilterPack_Pixelisation_OilPaintHQ",  "CameraFilterPack_Sharpen_Sharpen",  
		"CameraFilterPack_TV_50",  "CameraFilterPack_TV_80",  "CameraFilterPack_TV_ARCADE",  "CameraFilterPack_TV_Artefact",  "CameraFilterPack_TV_Chromatical",  "CameraFilterPack_TV_CompressionFX",  "CameraFilterPack_TV_Distorted",  
		"CameraFilterPack_TV_Old",  "CameraFilterPack_TV_Old_Movie",  "CameraFilterPack_TV_PlanetMars",  "CameraFilterPack_TV_Posterize",  "CameraFilterPack_TV_Rgb",  "CameraFilterPack_TV_Vcr",  "CameraFilterPack_TV_Video3D",  
		"CameraFilterPack_TV_Videoflip",  "CameraFilterPack_TV_Vintage"};
		
	/// <summary>
	/// Index into AllFilters of the enabled filter; -1 means none is on.
	/// </summary>
	int _currentFilter = -1;
	/// <summary>
	/// Id returned by MoonBug.AddFunction, kept so the entry can be removed when its label changes.
	/// </summary>
	int m_MoonbugFuncId = -1;

	// Use this for initialization
	void Start ()
	{
		// Without a main camera, this adds no filters and registers no toggle.
		if (Camera.main != null && Camera.main.transform != null && Camera.main.transform.gameObject != null)
		{
			// Just add all the script to the camera at once
			for (int i=0; i<AllFilters.Length; i++)
			{
				System.Type type = System.Type.GetType(AllFilters[i]);
				var scrit = Camera.main.transform.gameObject.AddComponent(type) as Behaviour;
				// Added disabled so that no filter shows until NextFilter or PrevFilter picks one.
				scrit.enabled = false;
			}
			
			// m_IsActive is still false here, so the first label ends in OFF.
			m_MoonbugFuncId = MoonBug.AddFunction(-1, "Camera Filter Test: " + (m_IsActive ? "ON" : "OFF"), new MoonBug.CustomFunctionCallback(ToggleFilterTest));
		}
		
	}

	void ToggleFilterTest()
	{
		m_IsActive = !m_IsActive;
		// The label is fixed when the entry is registered, so the entry is removed and added again
		// with the text for the new state.
		MoonBug.RemoveFunction(m_MoonbugFuncId);
		m_MoonbugFuncId = MoonBug.AddFunction(-1, "Camera Filter Test: " + (m_IsActive ? "ON" : "OFF"), new MoonBug.CustomFunctionCallback(ToggleFilterTest));
		
		// Shows or hides the UI panel named CameraFXDebug to match the new state.
		SingletonMonoBehaviour<UI>.Instance.DisplayPanel("CameraFXDebug", m_IsActive);
	}

	void Update()
	{
	}
	
	public void NextFilter()
	{
		DisableCurrentFilter();
		
		// Wraps past the end back to 0; from the cleared state -1, the first call lands on 0.
		_currentFilter++;
		if (_currentFilter >= AllFilters.Length)
		{
			_currentFilter = 0;
		}
		
		var scSeq = Camera.main.transform.gameObject.GetComponent(AllFilters[_currentFilter]) as Behaviour;
		scSeq.enabled = true;
	}
	
	public void PrevFilter()
	{
		DisableCurrentFilter();
		
		// Wraps below 0 to the last entry, so from either -1 or 0 the new index is
		// AllFilters.Length - 1.
		_currentFilter--;
		if (_currentFilter < 0)
		{
			_currentFilter = AllFilters.Length - 1;
		}
		
		var scSeq = Camera.main.transform.gameObject.GetComponent(AllFilters[_currentFilter]) as Behaviour;
		scSeq.enabled = true;
	}
	
	public void ClearFilter()
	{
		DisableCurrentFilter();
		
		// -1 marks no filter, so the next NextFilter starts at the first entry.
		_currentFilter = -1;
	}
	
	void DisableCurrentFilter()
	{
		// Skips the lookup when no filter is selected.
		if (_currentFilter >= 0 && _currentFilter < AllFilters.Length)
		{
			var scSeq = Camera.main.transform.gameObject.GetComponent(AllFilters[_currentFilter]) as Behaviour;
			scSeq.enabled = false;
		}
	}
}
