/*
 * Four string lists, each created empty, grouping scene names with required prefab, audio and UI
 * names.
 */
using System.Collections.Generic;

public class SceneData
{
	public List<string> sceneNames = new List<string>();
	public List<string> requirePrefabs = new List<string>();
	public List<string> requireAudios = new List<string>();
	public List<string> requireUIs = new List<string>();
}
