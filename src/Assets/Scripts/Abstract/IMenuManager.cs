/*
 * Base MonoBehaviour for a menu system that declares the operations callers use: popping the
 * current menu and showing the main, options, coins, store, pause and other menus. Every base body
 * throws NotImplementedException. A concrete manager derives from it and overrides the methods it
 * supports.
 */
using UnityEngine;

public class IMenuManager : MonoBehaviour {
	
	/// <summary>
	/// The class is not abstract, so it can still be added as a component. Any method a subclass
	/// leaves un-overridden throws when called rather than doing nothing, so callers must only use
	/// the menus the subclass implements.
	/// </summary>
	public virtual void PopMenu()
	{
		throw new System.NotImplementedException("IMenuManager: PopMenu Not Implemented");
	}
	
	// Any menu system needs a main menu
	public virtual void DisplayMainMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayMainMenu Not Implemented");
	}
	
	// Any menu system needs an OPTIONS menu
	public virtual void DisplayOptionsMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}
	
	// Any menu system needs an Coins menu
	public virtual void DisplayMoreCoinsMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}
	
	public virtual void DisplayAchievementsMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}
	
	public virtual void DisplayDailyTaskMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}
	
	public virtual void DisplayLevelEndMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}
	
	public virtual void DisplayMissionsMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}
	
	public virtual void DisplayPauseMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}
	
	public virtual void DisplayPlayMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}
	
	public virtual void DisplayStoreMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayOptionsMenu Not Implemented");
	}
	
	public virtual void DisplayGetJarMenu()
	{
		throw new System.NotImplementedException("IMenuManager: DisplayGetJarMenu Not Implemented");
	}
	
}
