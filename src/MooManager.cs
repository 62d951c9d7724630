/*
 * Central switch between menus: one MooMenu is current at a time, and showing another forces the
 * old one down. Start registers the MooMenu on each direct child and stores itself in self; menus
 * are then found by case-insensitive name. Each shown menu records in lastOpenedBy the menu it
 * replaced, and showLastMenu walks back along that chain. Message boxes reuse a single menu named
 * moo_messagebox, filled in before it is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class MooManager : MonoBehaviour
{

     MooMenu[] menuList;

    public MooMenu _currentMenu;
    public MooMenu currentMenu
    {
        get
        {
            return _currentMenu;
        }
        set
        {
            _currentMenu = value;
        }
    }

    public static MooManager self;

    public static float defaultScaleX = 40;
    public static float defaultScaleY = 32;

    void Start()
    {
      

        self = this;
        List<MooMenu> myList = new List<MooMenu>();

        // Only direct children are scanned; menus deeper in the hierarchy are never registered.
        foreach (Transform t in transform)
        {
            MooMenu m = t.GetComponent<MooMenu>();
            if (m != null)
            {
                myList.Add(m);
            }
        }
        menuList = myList.ToArray();
    }


    void Update()
    {

    }


    public void messageBoxOK(string inTitle, string inBody, Moo_MessageBox.okFunction inOKFunction)
    {
        // The as cast yields null when the named menu is not a Moo_MessageBox.
        var m = getMenu("moo_messagebox") as Moo_MessageBox;
        m.prepareOKBox(inTitle, inBody, inOKFunction);
        showMenu("moo_messagebox");
    }
    public void messageBoxYesNo(string inTitle, string inBody, Moo_MessageBox.noFunction inNoFunction, Moo_MessageBox.yesFunction inYesFunction)
    {
        var m = getMenu("moo_messagebox") as Moo_MessageBox;
        m.prepareYesNoBox(inTitle, inBody, inNoFunction, inYesFunction);
        showMenu("moo_messagebox");
    }

    public static void show(string menuName)
    {
        if (self != null)
        {
            self.showMenu(menuName);
        }
    }

    public string getCurrentMenuName()
    {
        if (currentMenu != null)
        {
            return currentMenu.name.ToLower();
        }
        return string.Empty;
    }


    /// <summary>
    /// Names are compared in lower case; with several matches the last in the list is returned and
    /// each extra match is logged.
    /// </summary>
    public MooMenu getMenu(string menuName)
    {
        MooMenu returnedMenu = null;
        foreach (MooMenu m in menuList)
        {
            if (m != null)
            {


                if (m.name.ToLower() == menuName.ToLower())
                {
                    if (returnedMenu != null)
                        Debug.Log("getMenu multiple matches: " + m.name);

                    returnedMenu = m;
                }
            }
            else
            {
                Debug.Log("there's a null menu in your menu list thingie");
            }
        }
        if (returnedMenu == null)
        {
            Debug.Log("No such menu: " + menuName);
        }

        return returnedMenu;
    }

    public void showLastMenu()
    {

        // Going back passes isReturningFromBackButton, so the target keeps its own lastOpenedBy
        // and repeated back steps keep climbing the chain; with nothing recorded it falls back to
        // moo_intro.
        if (currentMenu != null && currentMenu.lastOpenedBy != string.Empty)
        {
            showMenu(currentMenu.lastOpenedBy, true);
        }
        else
        {
            show("moo_intro");
        }
    }

    public void showMenu(string menuName, bool isReturningFromBackButton = false, string overridePrevious = "")
    {
        string previousMenuName = string.Empty;

        if (currentMenu != null)
        {
            previousMenuName = currentMenu.name;
        }

        // A non-empty overridePrevious replaces the current menu's name as the back target.
        if (overridePrevious != string.Empty)
        {
            previousMenuName = overridePrevious;
        }


        MooMenu thisMenu = getMenu(menuName);
        if (thisMenu != null)
        {
            showMenu(thisMenu, isReturningFromBackButton, previousMenuName);
        }
        else
        {
            Debug.Log("No such menu: " + menuName);
        }

    }



    void showMenu(MooMenu inMenu, bool isReturningFromBackButton = false, string inPreviousMenu = "")
    {
        if (inMenu != null)
        {
            if (currentMenu != inMenu)
            {
                // Re-showing the current menu does not hide it, and popUp then does nothing unless
                // the menu is down or going down.
                hideMenu(currentMenu);
            }

            currentMenu = inMenu;

            if (!isReturningFromBackButton && inPreviousMenu != null)
            {

                inMenu.lastOpenedBy = inPreviousMenu;
            }

            // Marking the menu as manager-shown stops its own Update from switching it off.
            inMenu.set_popped_by_manager();
            inMenu.popUp();
        }
        else
        {
            Debug.Log("showMenu() - null menu");
        }
    }

    public static void hideEverythign()
    {
        clearEverything();
    }
    public static void hideAllMenus()
    {
        clearEverything();
    }

    /// <summary>
    /// Hides every registered menu with a forced pop-down, then clears the current menu.
    /// </summary>
    public static void clearEverything()
    {
        if (self != null)
        {
            foreach (MooMenu m in self.menuList)
            {
                self.hideMenu(m);
            }
            self.currentMenu = null;
        }
    }


    public void hideMenu(MooMenu inMenu)
    {
        if (inMenu != null)
        {
            if (inMenu == currentMenu)
            {
                currentMenu = null;
            }
            // Forced, so the menu is deactivated at once instead of animating.
            inMenu.popDown(true);
        }
    }

    public static void menu_did_close(MooMenu inMenu)
    {
    }
}
