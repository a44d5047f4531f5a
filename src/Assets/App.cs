/*
 * Global static handles: the model is created at load, while the controller and UI start as null.
 */
using UnityEngine;
using SimpleJSON;

public static class App 
{
	public static IDataService service;
	public static Model model = new Model();

	public static Controller controller = null;
    public static AppUI ui = null;
}
