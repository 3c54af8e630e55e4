/*
 * Allocates and then discards a chosen number of megabytes of managed memory, and offers an
 * on-screen debug window for choosing that amount at runtime. Preallocate builds HeapObjects of
 * 1024 one-kilobyte arrays each, drops them and can force a collection. ShowDebugWindow stores a
 * close callback and turns on drawing in OnGUI. The window's Close & Allocate button then
 * allocates, hides the window and invokes that callback.
 */
using UnityEngine;

public class PreAllocateComponent : MonoBehaviour 
{
	private bool m_ShowDebugWindow = false;
	
	/// <summary>
	/// The megabyte count used by the instance Preallocate; the debug window overwrites it whenever
	/// an entry parses.
	/// </summary>
	public int m_PreallocMegabytes = 0;
	
	private string m_TextEntryAllocate = string.Empty;
	
	class HeapObject
	{
		private object[] m_Kilobytes;
		
		public HeapObject( int lKilobytes )
		{
			// Each element gets its own 1024-byte array, so HeapObject(1024) holds one megabyte in
			// 1024 separate arrays.
			m_Kilobytes = new object[lKilobytes];
			for ( int i = 0; i < lKilobytes; i++ )
			{
				m_Kilobytes[i] = new byte[1024];
			}
		}
	}
	
	public static void Preallocate( int lNumMegabytes, bool lForceGarbageCollect )
	{
		Debug.Log( "Pre-allocating " + lNumMegabytes );
		// For 64 megabytes this creates 64 HeapObjects, or 65536 byte arrays holding 64 MiB of
		// payload; a negative count throws when the array is created.
		HeapObject[] lHeaps = new HeapObject[lNumMegabytes];
		for ( int i = 0; i < lHeaps.Length; i++ )
		{
			lHeaps[i] = new HeapObject( 1024 );
		}
		// Dropping the only reference leaves all the arrays unreachable, so the optional
		// collection below can reclaim them.
		lHeaps = null;
		if ( lForceGarbageCollect )
		{
			System.GC.Collect();
		}
	}
	
	public void Preallocate( bool lForceGarbageCollect )
	{
		Preallocate( m_PreallocMegabytes, lForceGarbageCollect );
	}
	
	class MemorySnapshot
	{
		public long m_ProfilerUsedSize;
		public long m_ProfilerHeapSize;
		public long m_ProfilerTotalAlloc;
		public long m_ProfilerTotalReserved;
		public long m_GCTotalMemory;
		public long m_ProfilerUsedHeapSize;
	}
	
	private MemorySnapshot m_StartupMemory;
	private System.Action m_CloseDebugWindowAction;
	
	private void Awake()
	{
		m_StartupMemory = new MemorySnapshot();
	}
	
	private Rect m_DebugWindow;
	
	public void ShowDebugWindow( System.Action lOnClose )
	{
		m_CloseDebugWindowAction = lOnClose;
		m_ShowDebugWindow = true;
		m_TextEntryAllocate = m_PreallocMegabytes.ToString();
	}
	
	
	private void OnGUI()
	{
		if ( m_ShowDebugWindow )
		{
			// A zero height marks the rect as never set, so the window gets its starting position
			// and size only on first draw.
			if ( m_DebugWindow.height == 0 )
			{
				m_DebugWindow = new Rect( 20, 20, 300, 100 );
			}
			
			// Assigning the result back keeps the window where the user dragged it.
			m_DebugWindow = GUILayout.Window( 0, m_DebugWindow, DrawDebugWindow, "PreAllocate" );
		}
	}
	
	private void LayoutMemorySnapshot( string lTitle, MemorySnapshot lSnapshot )
	{
		GUILayout.BeginVertical( "Box" );
		GUILayout.Label( lTitle );
		GUILayout.Space( 4 );
		GUILayout.Label( string.Format( "Mono Heap: {0} / {1}", FormatMegabytes( lSnapshot.m_ProfilerUsedSize ), FormatMegabytes( lSnapshot.m_ProfilerHeapSize ) ) );
		GUILayout.Label( string.Format( "Total: {0} / {1}", FormatMegabytes( lSnapshot.m_ProfilerTotalAlloc ), FormatMegabytes( lSnapshot.m_ProfilerTotalReserved ) ) );
		GUILayout.Label( "Used Size (Profile only): " + FormatMegabytes( lSnapshot.m_ProfilerUsedHeapSize ) );
		GUILayout.Space( 4 );
		GUILayout.Label( "GC Total Memory: " + FormatMegabytes( lSnapshot.m_GCTotalMemory ) );
		GUILayout.Space( 4 );
		GUILayout.EndVertical();
	}
	
	private void DrawDebugWindow( int id )
	{
		MemorySnapshot lCurrentSnapshot = new MemorySnapshot();
		LayoutMemorySnapshot( "Startup", m_StartupMemory );
		GUILayout.Space( 4 );
		LayoutMemorySnapshot( "Current", lCurrentSnapshot );
		GUILayout.Space( 8 );
		
		GUILayout.BeginHorizontal();
		GUILayout.Label( "Allocate MB:" );
		m_TextEntryAllocate = GUILayout.TextField( m_TextEntryAllocate );
		float lResult;
		// The entry is parsed as a float and truncated, so 12.7 allocates 12 megabytes;
		// unparseable text makes the button do nothing. This button skips the forced collection.
		if (GUILayout.Button("Allocate") && float.TryParse(m_TextEntryAllocate, out lResult))
		{
			m_PreallocMegabytes = (int)lResult;
			Preallocate( false );
		}
		GUILayout.EndHorizontal();
		
		GUILayout.Space( 4 );
		
		GUILayout.BeginHorizontal();
		if ( GUILayout.Button("Garbage Collect Now") )
		{
			System.GC.Collect();
		}
		GUILayout.EndHorizontal();	
		GUILayout.Space( 4 );
		
		// Only this button closes the window and runs the stored callback, and only when the entry
		// parses.
		if ( GUILayout.Button("Close & Allocate") && float.TryParse(m_TextEntryAllocate, out lResult) )
		{
			m_PreallocMegabytes = (int)lResult;
			Preallocate( true );
			m_ShowDebugWindow = false;
			if ( m_CloseDebugWindowAction != null )
			{
				m_CloseDebugWindowAction();
			}
		}
		
		GUI.DragWindow();
	}
	
	private string FormatMegabytes( long pBytes )
	{
		// Divides by 1024 twice, so 5242880 bytes shows as 5.00mb.
		return ( ( pBytes / 1024.0f ) / 1024.0f ).ToString( "f2" ) + "mb";
	}
}
