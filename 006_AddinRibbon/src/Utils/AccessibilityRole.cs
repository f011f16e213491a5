namespace AddinRibbon.Utils
{
   /// <summary>
   /// Enumeration for indicating the specific role of the accessibility object.
   /// </summary>
   public enum AccessibilityRole : int
   {
      /// <summary>
      /// Role is set as a default action or initialized.
      /// </summary>
      ROLE_UNSET = -1,
      /// <summary>
      /// Unknown role.
      /// </summary>
      ROLE_UNKNOWN = 0,
      /// <summary>
      /// Title or caption bar for a window.
      /// </summary>
      ROLE_SYSTEM_TITLEBAR = 0x1,
      /// <summary>
      /// Menu bar, usually beneath the title bar of a window, from which menus are selected by the user.
      /// </summary>
      ROLE_SYSTEM_MENUBAR = 0x2,
      /// <summary>
      /// Vertical or horizontal scroll bar, which can be either part of the client area or used in a control.
      /// </summary>
      ROLE_SYSTEM_SCROLLBAR = 0x3,
      /// <summary>
      /// Special op in bottom corner of a window, it can be used by the user to drag the corner of the window to change its size.
      /// </summary>
      ROLE_SYSTEM_GRIP = 0x4,
      /// <summary>
      /// System sound, which can be associated with various system events.
      /// </summary>
      ROLE_SYSTEM_SOUND = 0x5,
      /// <summary>
      /// Mouse pointer, which can be moved by means of a pointing device. Often coupled with the ROLE_SYSTEM_SOUND value to indicate an action or to give instructions.
      /// </summary>
      ROLE_SYSTEM_CURSOR = 0x6,
      /// <summary>
      /// Typing caret, the flashing or solid line that indicates the insertion point.
      /// </summary>
      ROLE_SYSTEM_CARET = 0x7,
      /// <summary>
      /// A dialog box or message box used to communicate time-sensitive information. Often coupled with the ROLE_SYSTEM_SOUND value.
      /// </summary>
      ROLE_SYSTEM_ALERT = 0x8,
      /// <summary>
      /// Window frame, which contains all other window elements except the title bar.
      /// </summary>
      ROLE_SYSTEM_WINDOW = 0x9,
      /// <summary>
      /// User area is a window of a client application, for which a training application can provide assistance.
      /// </summary>
      ROLE_SYSTEM_CLIENT = 0xA,
      /// <summary>
      /// Menu that remains visible until a menu item is chosen or the menu is cancelled.
      /// </summary>
      ROLE_SYSTEM_MENUPOPUP = 0xB,
      /// <summary>
      /// Individual menu item on any menu.
      /// </summary>
      ROLE_SYSTEM_MENUITEM = 0xC,
      /// <summary>
      /// Small pop-up window that contains help information about an object. A tool tip appears when the user pauses the mouse on top of an object.
      /// </summary>
      ROLE_SYSTEM_TOOLTIP = 0xD,
      /// <summary>
      /// Main window for an application.
      /// </summary>
      ROLE_SYSTEM_APPLICATION = 0xE,
      /// <summary>
      /// Document window, that is, a child window of an application that can contain other child objects.
      /// A document window exists only in an application that enables the users to work on multiple documents simultaneously. For such multiple-document interface (MDI) applications, the application window contains the entire user interface, including the main menu bar and the background against which any document windows are displayed. Each document window can contain a document icon and a title bar.
      /// </summary>
      ROLE_SYSTEM_DOCUMENT = 0xF,
      /// <summary>
      /// Separate area in an application's user ibterface or a logical division of a complex control.
      /// A pane is a distinct section of a user interface, like a toolbar or a status bar, and it you probably have at least one pane that corresponds to the client area of a window. The pane is relatively a distinct container. Usually it has a boundary like a client area or a divider like a toolbar. But unlike a client area, a pane can be currently unavailabl
      /// </summary>
      ROLE_SYSTEM_PANE = 0x10,
      /// <summary>
      /// Graphical image used to represent data.
      /// </summary>
      ROLE_SYSTEM_CHART = 0x11,
      /// <summary>
      /// Dialog box or message box.
      /// </summary>
      ROLE_SYSTEM_DIALOG = 0x12,
      /// <summary>
      /// Window border. The entire border is represented by a single object, rather than by separate objects for each side.
      /// </summary>
      ROLE_SYSTEM_BORDER = 0x13,
      /// <summary>
      /// Logical grouping of related controls or objects.
      /// </summary>
      ROLE_SYSTEM_GROUPING = 0x14,
      /// <summary>
      /// Object giving the impression of a separator line.
      /// </summary>
      ROLE_SYSTEM_SEPARATOR = 0x15,
      /// <summary>
      /// Toolbar, which is a grouping of controls that provide quick access to frequently used commands or controls.
      /// </summary>
      ROLE_SYSTEM_TOOLBAR = 0x16,
      /// <summary>
      /// Status bar that optionally displays status information in an assigned area of a window. An application may have more than one status bar.
      /// </summary>
      ROLE_SYSTEM_STATUSBAR = 0x17,
      /// <summary>
      /// Table containing rows and columns of cells, and optionally, row headers and column headers.
      /// </summary>
      ROLE_SYSTEM_TABLE = 0x18,
      /// <summary>
      /// Column header providing a visual label for a column in a table.
      /// </summary>
      ROLE_SYSTEM_COLUMNHEADER = 0x19,
      /// <summary>
      /// Row header providing a visual label for a table row.
      /// </summary>
      ROLE_SYSTEM_ROWHEADER = 0x1A,
      /// <summary>
      /// Column of cells within a table.
      /// </summary>
      ROLE_SYSTEM_COLUMN = 0x1B,
      /// <summary>
      /// Row of cells within a table.
      /// </summary>
      ROLE_SYSTEM_ROW = 0x1C,
      /// <summary>
      /// Cell within a table.
      /// </summary>
      ROLE_SYSTEM_CELL = 0x1D,
      /// <summary>
      /// Link to something else. This object might look like text or a graphic, but it acts like a button.
      /// </summary>
      ROLE_SYSTEM_LINK = 0x1E,
      /// <summary>
      /// Help display in the form of a pop-up window, which is typically used to provide additional information when users pause the cursor over a user interface element.
      /// </summary>
      ROLE_SYSTEM_HELPBALLOON = 0x1F,
      /// <summary>
      /// Cartoon-like graphic object, such as Microsoft Office Assistant, which is typically used to provide help.
      /// </summary>
      ROLE_SYSTEM_CHARACTER = 0x20,
      /// <summary>
      /// List box, in which the user can select one or more items.
      /// </summary>
      ROLE_SYSTEM_LIST = 0x21,
      /// <summary>
      /// Individual item in a list box.
      /// </summary>
      ROLE_SYSTEM_LISTITEM = 0x22,
      /// <summary>
      /// Tree-structured outline, which is an explorer-style structure of typically two panes that enables users to view and manipulate hierarchal information.
      /// </summary>
      ROLE_SYSTEM_OUTLINE = 0x23,
      /// <summary>
      /// Individual item in an outline.
      /// </summary>
      ROLE_SYSTEM_OUTLINEITEM = 0x24,
      /// <summary>
      /// Page tab. Its associated property page is displayed when the user selects the tab object. Also refers to the tab itself, not only the combination of a tab object and property page, but also the notebook or tabbed-dialog box.
      /// </summary>
      ROLE_SYSTEM_PAGETAB = 0x25,
      /// <summary>
      /// Property page, which is typically a dialog box that the user can move forward and backward through a series of pages. For example, this object is used for a dialog box with a series of tabs, such as the dialog box that is displayed when you select Display... from the Control Panel.
      /// </summary>
      ROLE_SYSTEM_PROPERTYPAGE = 0x26,
      /// <summary>
      /// Visual object that indicates or represents another object. The indicator is an adjunct to the object it represents. This role is used, for example, to indicate an errant spelled word or a search string within a document.
      /// </summary>
      ROLE_SYSTEM_INDICATOR = 0x27,
      /// <summary>
      /// Picture.
      /// </summary>
      ROLE_SYSTEM_GRAPHIC = 0x28,
      /// <summary>
      /// Read-only text, such as in a label for another control or instructions in a dialog box.
      /// </summary>
      ROLE_SYSTEM_STATICTEXT = 0x29,
      /// <summary>
      /// Selectable text that can be edited.
      /// </summary>
      ROLE_SYSTEM_TEXT = 0x2A,
      /// <summary>
      /// Standard push button control.
      /// </summary>
      ROLE_SYSTEM_PUSHBUTTON = 0x2B,
      /// <summary>
      /// Choice that can be checked or unchecked independently of other choices in a logical group .
      /// </summary>
      ROLE_SYSTEM_CHECKBUTTON = 0x2C,
      /// <summary>
      /// One option of a mutually exclusive group of at least two options.
      /// The option is an independent control designed to be used in a group. Because this control is automatically mutually exclusive, it should be contained within a group and can be the only item in the group.
      /// </summary>
      ROLE_SYSTEM_RADIOBUTTON = 0x2D,
      /// <summary>
      /// Control for selecting one option from a single-select list of options without displaying the full list.
      /// </summary>
      ROLE_SYSTEM_COMBOBOX = 0x2E,
      /// <summary>
      /// Drop-down list box.
      /// </summary>
      ROLE_SYSTEM_DROPLIST = 0x2F,
      /// <summary>
      /// Standard measuring device, typically a bar that grows horizontally as a process occurs. Does not take user input.
      /// </summary>
      ROLE_SYSTEM_PROGRESSBAR = 0x30,
      /// <summary>
      /// Control with which a user can set an angle. For example, this object type is used to rotate a photo.
      /// </summary>
      ROLE_SYSTEM_DIAL = 0x31,
      /// <summary>
      /// Specialized text control that enables a user to enter a shortcut key.
      /// </summary>
      ROLE_SYSTEM_HOTKEYFIELD = 0x32,
      /// <summary>
      /// Control that issues value instructions. The three standard types of sliders have a tab that can be moved by the user, a horizontal orientation, and a vertical orientation. For example, this object type is used in the Sound section of the Control Panel for setting speaker volume and ballance, setting preferences for speed of menus and double-clicking, and configuring the accessibility features.
      /// </summary>
      ROLE_SYSTEM_SLIDER = 0x33,
      /// <summary>
      /// Spinner. A control that contains a pair of arrow buttons. One button increases a value, and one button decreases the value. This control is usually used with a companion control, called a buddy window, where the current value is displayed. For example, this object type is used for the spinners that set dates and times in the Date/Time application in the Control Panel.
      /// </summary>
      ROLE_SYSTEM_SPINBUTTON = 0x34,
      /// <summary>
      /// Graphical image used to diagram data.
      /// </summary>
      ROLE_SYSTEM_DIAGRAM = 0x35,
      /// <summary>
      /// Animated control that displays different content during various states of a process. For example, this object type can be used in a control that represents a thermometer to show changes in temperature.
      /// </summary>
      ROLE_SYSTEM_ANIMATION = 0x36,
      /// <summary>
      /// Mathematical equation.
      /// </summary>
      ROLE_SYSTEM_EQUATION = 0x37,
      /// <summary>
      /// Button that drops down a list of items.
      /// </summary>
      ROLE_SYSTEM_BUTTONDROPDOWN = 0x38,
      /// <summary>
      /// Button that drops down a menu.
      /// </summary>
      ROLE_SYSTEM_BUTTONMENU = 0x39,
      /// <summary>
      /// Button that drops down a grid.
      /// </summary>
      ROLE_SYSTEM_BUTTONDROPDOWNGRID = 0x3A,
      /// <summary>
      /// Space in the user interface, for example, the space between file icons, that is used to separate objects from each other.
      /// </summary>
      ROLE_SYSTEM_WHITESPACE = 0x3B,
      /// <summary>
      /// Container for page tab controls.
      /// The list is used when there are too many pages to display.
      /// </summary>
      ROLE_SYSTEM_PAGETABLIST = 0x3C,
      /// <summary>
      /// Control used to display the time.
      /// </summary>
      ROLE_SYSTEM_CLOCK = 0x3D,
      /// <summary>
      /// Combination of two controls: a button and a drop-down list.
      /// </summary>
      ROLE_SYSTEM_SPLITBUTTON = 0x3E,
      /// <summary>
      /// Controls used for indicating the way a user should enter address information. This role indicates controls that have substructure, such as segmented edit controls, that users cannot navigate. Users should use this role when they want to enter a complete piece of information just like entering the whole address information at once.
      /// </summary>
      ROLE_SYSTEM_IPADDRESS = 0x3F,
      /// <summary>
      /// Similar to the ROLE_SYSTEM_OUTLINE(0x23) role,except, when users navigate this object by using the TAB key, the hot-tracking selection does not appear. For Win32-based applications, this role usually has a STYLE of TVS_TRACKSELECT. Other users navigate this object by using the arrow keys as if the object is the ROLE_SYSTEM_OUTLINE role.
      /// Graphical outlines, such as a traditional tree view control, where users can navigate by using the arrow keys, but cannot navigate by using the TAB key. Along with ROLE_SYSTEM_OUTLINEITEM (0x24), this object type represents the structure and contents of a Win32 tree view control.
      /// For example, this object type is also used to represent the structure of information in the right pane of Windows Explorer. For this feature, the information is stored in paths, which are made up of segments. In very general terms, path are broken in to segments by looking for said the "\" character, which we will call a delimiter. Many of the methods will take one or more than one segment as a parameter, and valid segment parameters will use the following syntax:. .\fortune.txt", "fortune.lnk", "fortune", ".lnk", and "lnk". The segments that are valid here would "..", "fortune.txt", ".lnk", And "lnk".
      /// However, when optional format conventions are indicated (some segment separator other than "\" is used) the syntax for a segment is:. "fortune.txt" and ".doc" are file segments. "www.microsoft.com" and "www" are server segments.  The segments that are valid here would be the ones listed above, plus "www.microsoft.com", "com", and ".txt".
      /// </summary>
      ROLE_SYSTEM_OUTLINEBUTTON = 64,
      /// <summary>
      /// Used to indicate the maximum role status
      /// </summary>
      ROLE_MAX = 64
   }
}
