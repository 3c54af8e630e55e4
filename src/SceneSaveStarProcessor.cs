/*
 * Empty class that imports the editor scene-management namespaces but declares no members.
 */
using ZenveVio;
using UnityEditor;
using UnityEditor.SceneManagement;

public class SceneSaveStarProcessor {
}
