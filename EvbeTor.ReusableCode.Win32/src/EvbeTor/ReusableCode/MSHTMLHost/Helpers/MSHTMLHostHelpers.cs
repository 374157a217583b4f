using System;
using System.Net;
using System.Text;
using EvbeTor.OleIdl;
using mshtml;

namespace EvbeTor.ReusableCode.MSHTMLHost.Helpers {
    public class MSHTMLHostHelpers {

        private const uint OLECMDEXECOPT_DODEFAULT = 0;

        /// <summary>
        /// Download-control flags are OR-ed together, with high bits for offline and silent
        /// behaviour and low bits for what content may be fetched or run.
        /// </summary>
        [Flags]
        public enum AmbientDownloadControl {
            /// <summary>
            /// Bit 31 is set through unchecked casts because 0x80000000 does not fit in a signed
            /// int, so these values are negative when read as int.
            /// </summary>
            DLCTL_OFFLINE                           = unchecked((int)0x80000000),
            /// <summary>
            /// DLCTL_OFFLINE and DLCTL_OFFLINEIFNOTCONNECTED share one bit, so the runtime cannot tell
            /// them apart and ToString on a combined value names only one of them.
            /// </summary>
            DLCTL_OFFLINEIFNOTCONNECTED             = unchecked((int)0x80000000),
            DLCTL_SILENT                            = unchecked((int)0x40000000),
            DLCTL_NO_CLIENTPULL                     = unchecked((int)0x20000000),
            DLCTL_FORCEOFFLINE                      = unchecked((int)0x10000000),
            /// <summary>
            /// The two UTF-8 URL encoding flags are separate bits, so setting both at once is
            /// possible and nothing in this type prevents it.
            /// </summary>
            DLCTL_URL_ENCODING_ENABLE_UTF8          = 0x00040000,
            DLCTL_URL_ENCODING_DISABLE_UTF8         = 0x00020000,
            DLCTL_NO_METACHARSET                    = 0x00010000,
            DLCTL_NO_BEHAVIORS                      = 0x00008000,
            DLCTL_PRAGMA_NO_CACHE                   = 0x00004000,
            DLCTL_RESYNCHRONIZE                     = 0x00002000,
            DLCTL_NO_FRAMEDOWNLOAD                  = 0x00001000,
            DLCTL_DOWNLOADONLY                      = 0x00000800,
            DLCTL_NO_DLACTIVEXCTLS                  = 0x00000400,
            DLCTL_NO_RUNACTIVEXCTLS                 = 0x00000200,
            DLCTL_NO_JAVA                           = 0x00000100,
            DLCTL_NO_SCRIPTS                        = 0x00000080,
            DLCTL_BGSOUNDS                          = 0x00000040,
            DLCTL_VIDEOS                            = 0x00000020,
            DLCTL_DLIMAGES                          = 0x00000010,
        };

        /// <summary>
        /// These are plain values passed as the close option, not flags, so they must not be
        /// combined.
        /// </summary>
        public enum OleCloseValues {
            OLECLOSE_PROMPTSAVE                     = 2,
            OLECLOSE_NOSAVE                         = 1,
            OLECLOSE_SAVEIFDIRTY                    = 0,
        }

        /// <summary>
        /// Command errors are HRESULTs with the failure bit set, so they need unchecked casts and
        /// compare as negative ints; the five codes run consecutively from 0x80040100 to
        /// 0x80040104.
        /// </summary>
        public enum OleCommandErrors {
            OLECMDERR_E_UNKNOWNGROUP                = unchecked((int)0x80040104),
            OLECMDERR_E_CANCELED                    = unchecked((int)0x80040103),
            OLECMDERR_E_NOHELP                      = unchecked((int)0x80040102),
            OLECMDERR_E_DISABLED                    = unchecked((int)0x80040101),
            OLECMDERR_E_NOTSUPPORTED                = unchecked((int)0x80040100)
        }

        /// <summary>
        /// A command's state is reported as a bitmask, so test each bit with a mask rather than
        /// comparing the whole value; for example 0x0003 means supported and enabled.
        /// </summary>
        [Flags]
        public enum OleCommandState {
            OLECMDF_DEFHIDEONCTXTMENU               = 0x0020,
            OLECMDF_INVISIBLE                       = 0x0010,
            OLECMDF_NINCHED                         = 0x0008,
            OLECMDF_LATCHED                         = 0x0004,
            OLECMDF_ENABLED                         = 0x0002,
            OLECMDF_SUPPORTED                       = 0x0001,
        }

        /// <summary>
        /// Members are listed from highest to lowest, and each trailing comment gives the decimal
        /// form of its hex value.
        /// </summary>
        public enum OleCommands {
            OLECMDID_UPDATEPAGESTATUS               = 0x30, // 48
            OLECMDID_DONTDOWNLOADCSS                = 0x2f, // 47
            OLECMDID_ALLOWUILESSSAVEAS              = 0x2e, // 46
            /// <summary>
            /// OLECMDID_CLOSE, OLECMDID_STOPDOWNLOAD and OLECMDID_SETDOWNLOADSTATE use uppercase hex
            /// digits while their neighbours use lowercase; the numbers are the same either way.
            /// </summary>
            OLECMDID_CLOSE                          = 0x2D, // 45
            OLECMDID_SHOWPRINT                      = 0x2c, // 44
            OLECMDID_SHOWPAGESETUP                  = 0x2b, // 43
            OLECMDID_SHOWFIND                       = 0x2a, // 42
            OLECMDID_SHOWMESSAGE                    = 0x29, // 41
            OLECMDID_SHOWSCRIPTERROR                = 0x28, // 40
            OLECMDID_PREREFRESH                     = 0x27, // 39
            OLECMDID_PROPERTYBAG2                   = 0x26, // 38
            OLECMDID_ONUNLOAD                       = 0x25, // 37
            OLECMDID_ENABLE_INTERACTION             = 0x24, // 36
            OLECMDID_HTTPEQUIV_DONE                 = 0x23, // 35
            OLECMDID_HTTPEQUIV                      = 0x22, // 34
            OLECMDID_DELETE                         = 0x21, // 33
            OLECMDID_FIND                           = 0x20, // 32
            OLECMDID_ONTOOLBARACTIVATED             = 0x1f, // 31
            OLECMDID_STOPDOWNLOAD                   = 0x1E, // 30
            OLECMDID_SETDOWNLOADSTATE               = 0x1D, // 29
            OLECMDID_SETTITLE                       = 0x1c, // 28
            OLECMDID_SETPROGRESSTEXT                = 0x1b, // 27
            OLECMDID_SETPROGRESSPOS                 = 0x1a, // 26
            OLECMDID_SETPROGRESSMAX                 = 0x19, // 25
            OLECMDID_HIDETOOLBARS                   = 0x18, // 24
            OLECMDID_STOP                           = 0x17, // 23
            OLECMDID_REFRESH                        = 0x16, // 22
            OLECMDID_UPDATECOMMANDS                 = 0x15, // 21
            OLECMDID_GETZOOMRANGE                   = 0x14, // 20
            OLECMDID_ZOOM                           = 0x13, // 19
            OLECMDID_CLEARSELECTION                 = 0x12, // 18
            OLECMDID_SELECTALL                      = 0x11, // 17
            OLECMDID_REDO                           = 0x10, // 16
            OLECMDID_UNDO                           = 0x0F, // 15
            OLECMDID_PASTESPECIAL                   = 0x0E, // 14
            OLECMDID_PASTE                          = 0x0D, // 13
            OLECMDID_COPY                           = 0x0C, // 12
            OLECMDID_CUT                            = 0x0B, // 11
            OLECMDID_PROPERTIES                     = 0x0A, // 10
            OLECMDID_SPELL                          = 0x09, // 9
            OLECMDID_PAGESETUP                      = 0x08, // 8
            OLECMDID_PRINTPREVIEW                   = 0x07, // 7
            OLECMDID_PRINT                          = 0x06, // 6
            OLECMDID_SAVECOPYAS                     = 0x05, // 5
            OLECMDID_SAVEAS                         = 0x04, // 4
            OLECMDID_SAVE                           = 0x03, // 3
            OLECMDID_NEW                            = 0x02, // 2
            OLECMDID_OPEN                           = 0x01, // 1
        }

        /// <summary>
        /// These values are meant to be used one at a time; OLECMDTEXTF_NONE is zero, so a
        /// default-initialised field already holds it.
        /// </summary>
        public enum OleTextCommandValues {
            OLECMDTEXTF_STATUS                      = 0x02, // 2
            OLECMDTEXTF_NAME                        = 0x01, // 1
            OLECMDTEXTF_NONE                        = 0x00, // 0
        }

        /// <summary>
        /// Negative verbs are the standard predefined actions and zero is the primary verb, so a
        /// default value of this enum means OLEIVERB_PRIMARY.
        /// </summary>
        public enum OleVerbs {
            OLEIVERB_DISCARDUNDOSTATE               = -6,
            OLEIVERB_INPLACEACTIVATE                = -5,
            OLEIVERB_UIACTIVATE                     = -4,
            OLEIVERB_HIDE                           = -3,
            OLEIVERB_OPEN                           = -2,
            OLEIVERB_SHOW                           = -1,
            OLEIVERB_PRIMARY                        = 0
        }

        /// <summary>
        /// Negative dispatch IDs like this one are reserved identifiers, so this value must be
        /// passed exactly as declared.
        /// </summary>
        public enum TridentAdvisoryIDS {
            DISPID_READYSTATE                       = -525,
        }

        /// <summary>
        /// Members are grouped by purpose rather than sorted by value, so check for a clash before
        /// adding a value; TC_UNKNOWN is zero and is what a default-initialised field holds.
        /// </summary>
        public enum TridentCommands {
            TC_UNKNOWN                              = 0,
            TC_ALIGNLEFT                            = 0x03,
            TC_ALIGNRIGHT                           = 0x04,
            TC_ALIGNTOP                             = 0x06,
            TC_ALIGNBOTTOM                          = 0x01,
            TC_ALIGNHORIZONTALCENTERS               = 0x02,
            TC_ALIGNVERTICALCENTERS                 = 0x07,
            TC_ALIGNTOGRID                          = 0x05,
            TC_ARRANGEBOTTOM                        = 0x08,
            TC_ARRANGERIGHT                         = 0x09,
            TC_BRINGFORWARD                         = 0x0A,
            TC_BRINGTOFRONT                         = 0x0B,
            TC_CENTERHORIZONTALLY                   = 0x0C,
            TC_CENTERVERTICALLY                     = 0x0D,
            TC_CODE                                 = 0x0E,
            TC_DELETE                               = 0x11,
            TC_FONTNAME                             = 0x12,
            TC_FONTSIZE                             = 0x13,
            TC_GROUP                                = 0x14,
            TC_HORIZSPACECONCATENATE                = 0x15,
            TC_HORIZSPACEDECREASE                   = 0x16,
            TC_HORIZSPACEINCREASE                   = 0x17,
            TC_HORIZSPACEMAKEEQUAL                  = 0x18,
            TC_INSERTOBJECT                         = 0x19,
            TC_MULTILEVELREDO                       = 0x1E,
            TC_SENDBACKWARD                         = 0x20,
            TC_SENDTOBACK                           = 0x21,
            TC_SHOWTABLE                            = 0x22,
            TC_SIZETOCONTROL                        = 0x23,
            TC_SIZETOCONTROLHEIGHT                  = 0x24,
            TC_SIZETOCONTROLWIDTH                   = 0x25,
            TC_SIZETOFIT                            = 0x26,
            TC_SIZETOGRID                           = 0x27,
            TC_SNAPTOGRID                           = 0x28,
            TC_TABORDER                             = 0x29,
            TC_TOOLBOX                              = 0x2A,
            TC_MULTILEVELUNDO                       = 0x2C,
            TC_UNGROUP                              = 0x2D,
            TC_VERTSPACECONCATENATE                 = 0x2E,
            TC_VERTSPACEDECREASE                    = 0x2F,
            TC_VERTSPACEINCREASE                    = 0x30,
            TC_VERTSPACEMAKEEQUAL                   = 0x31,
            TC_PASTE                                = 0x1A,
            TC_CUT                                  = 0x10,
            TC_COPY                                 = 0x0F,
            TC_JUSTIFYFULL                          = 0x32,
            TC_BACKCOLOR                            = 0x33,
            TC_BOLD                                 = 0x34,
            TC_BORDERCOLOR                          = 0x35,
            TC_FLAT                                 = 0x36,
            TC_FORECOLOR                            = 0x37,
            TC_ITALIC                               = 0x38,
            TC_JUSTIFYCENTER                        = 0x39,
            TC_JUSTIFYGENERAL                       = 0x3A,
            TC_JUSTIFYLEFT                          = 0x3B,
            TC_JUSTIFYRIGHT                         = 0x3C,
            TC_RAISED                               = 0x3D,
            TC_SUNKEN                               = 0x3E,
            TC_UNDERLINE                            = 0x3F,
            TC_CHISELED                             = 0x40,
            TC_ETCHED                               = 0x41,
            TC_SHADOWED                             = 0x42,
            TC_FIND                                 = 0x43,
            TC_SHOWGRID                             = 0x45,
            /// <summary>
            /// TC_STOP sits in this group but takes its value from the 0x85x range.
            /// </summary>
            TC_STOP                                 = 0x85A,
            TC_GETZOOM                              = 0x44,
            TC_GETZOOMNUMERATOR                     = 0x929,
            TC_GETZOOMDENOMINATOR                   = 0x92A,
            TC_SELECTALL                            = 0x1F,
            TC_UNDO                                 = 0x2B,
            TC_REDO                                 = 0x1D,
            TC_PROPERTIES                           = 0x1C,
            /// <summary>
            /// Values from 0x7D0 to 0x7DB cover file, print and edit commands that have different
            /// numbers from their OleCommands counterparts, so the two enums cannot be cast into
            /// each other.
            /// </summary>
            TC_CLEARSELECTION                       = 0x7D7,
            TC_PASTESPECIAL                         = 0x7D6,
            TC_SPELL                                = 0x7D5,
            TC_PAGESETUP                            = 0x7D4,
            TC_PRINT                                = 0x1B,
            TC_SHOWPAGESETUP                        = 0x7DB,
            TC_SHOWPRINT                            = 0x7DA,
            TC_PRINTPREVIEW                         = 0x7D3,
            TC_SAVECOPYAS                           = 0x7D2,
            TC_SAVEAS                               = 0x47,
            TC_SAVE                                 = 0x46,
            TC_NEW                                  = 0x7D1,
            TC_OPEN                                 = 0x7D0,
            /// <summary>
            /// TC_MENUEXT_COUNT is one past TC_MENUEXT_LAST__, and the range from 0xE74 to 0xE94
            /// inclusive holds 33 IDs.
            /// </summary>
            TC_MENUEXT_COUNT                        = 0xE95,
            TC_MENUEXT_LAST__                       = 0xE94,
            TC_MENUEXT_FIRST__                      = 0xE74,
            TC_OBJECTVERBLIST0                      = 0x48,
            TC_OBJECTVERBLIST1                      = 0x49,
            TC_OBJECTVERBLIST2                      = 0x4A,
            TC_OBJECTVERBLIST3                      = 0x4B,
            TC_OBJECTVERBLIST4                      = 0x4C,
            TC_OBJECTVERBLIST5                      = 0x4D,
            TC_OBJECTVERBLIST6                      = 0x4E,
            TC_OBJECTVERBLIST7                      = 0x4F,
            TC_OBJECTVERBLIST8                      = 0x50,
            TC_OBJECTVERBLIST9                      = 0x51,
            /// <summary>
            /// TC_OBJECTVERBLISTLAST is the same value as TC_OBJECTVERBLIST9, so the verb-list
            /// slots are 0x48 through 0x51, ten in all.
            /// </summary>
            TC_OBJECTVERBLISTLAST                   = 0x51,
            TC_CONVERTOBJECT                        = 0x52,
            TC_CUSTOMCONTROL                        = 0x53,
            TC_CUSTOMIZEITEM                        = 0x54,
            TC_RENAME                               = 0x55,
            TC_IMPORT                               = 0x56,
            TC_NEWPAGE                              = 0x57,
            TC_MOVE                                 = 0x58,
            TC_CANCEL                               = 0x59,
            TC_FONT                                 = 0x5A,
            TC_STRIKETHROUGH                        = 0x5B,
            TC_DELETEWORD                           = 0x5C,
            TC_EXECPRINT                            = 0x5D,
            TC_JUSTIFYNONE                          = 0x5E,
            TC_TRISTATEBOLD                         = 0x5F,
            TC_TRISTATEITALIC                       = 0x60,
            TC_TRISTATEUNDERLINE                    = 0x61,
            TC_INSINPUTIMAGE                        = 0x842,
            TC_INSINPUTBUTTON                       = 0x843,
            TC_INSINPUTRESET                        = 0x844,
            TC_INSINPUTSUBMIT                       = 0x845,
            TC_INSINPUTUPLOAD                       = 0x846,
            TC_INSFIELDSET                          = 0x847,
            TC_PASTEINSERT                          = 0x848,
            TC_REPLACE                              = 0x849,
            TC_EDITSOURCE                           = 0x84A,
            TC_BOOKMARK                             = 0x84B,
            TC_HYPERLINK                            = 0x84C,
            TC_UNLINK                               = 0x84D,
            TC_BROWSEMODE                           = 0x84E,
            TC_EDITMODE                             = 0x84F,
            TC_UNBOOKMARK                           = 0x850,
            TC_TOOLBARS                             = 0x852,
            TC_STATUSBAR                            = 0x853,
            TC_FORMATMARK                           = 0x854,
            TC_TEXTONLY                             = 0x855,
            TC_OPTIONS                              = 0x857,
            TC_FOLLOWLINKC                          = 0x858,
            TC_FOLLOWLINKN                          = 0x859,
            TC_FOLLOW_ANCHOR                        = 0x7D8,
            TC_VIEWSOURCE                           = 0x85B,
            TC_ZOOMPOPUP                            = 0x85C,
            TC_BASELINEFONT1                        = 0x85D,
            TC_BASELINEFONT2                        = 0x85E,
            TC_BASELINEFONT3                        = 0x85F,
            TC_BASELINEFONT4                        = 0x860,
            TC_BASELINEFONT5                        = 0x861,
            TC_HORIZONTALLINE                       = 0x866,
            TC_LINEBREAKNORMAL                      = 0x867,
            TC_LINEBREAKLEFT                        = 0x868,
            TC_LINEBREAKRIGHT                       = 0x869,
            TC_LINEBREAKBOTH                        = 0x86A,
            TC_NONBREAK                             = 0x86B,
            TC_SPECIALCHAR                          = 0x86C,
            TC_HTMLSOURCE                           = 0x86D,
            TC_IFRAME                               = 0x86E,
            TC_HTMLCONTAIN                          = 0x86F,
            TC_TEXTBOX                              = 0x871,
            TC_TEXTAREA                             = 0x872,
            TC_CHECKBOX                             = 0x873,
            TC_RADIOBUTTON                          = 0x874,
            TC_DROPDOWNBOX                          = 0x875,
            TC_LISTBOX                              = 0x876,
            TC_BUTTON                               = 0x877,
            TC_IMAGE                                = 0x878,
            TC_OBJECT                               = 0x879,
            TC_ONED                                 = 0x87A,
            TC_IMAGEMAP                             = 0x87B,
            TC_FILE                                 = 0x87C,
            TC_COMMENT                              = 0x87D,
            TC_SCRIPT                               = 0x87E,
            TC_JAVAAPPLET                           = 0x87F,
            TC_PLUGIN                               = 0x880,
            TC_PAGEBREAK                            = 0x881,
            TC_HTMLAREA                             = 0x882,
            TC_PARAGRAPH                            = 0x884,
            TC_FORM                                 = 0x885,
            TC_MARQUEE                              = 0x886,
            TC_LIST                                 = 0x887,
            TC_ORDERLIST                            = 0x888,
            TC_UNORDERLIST                          = 0x889,
            TC_INDENT                               = 0x88A,
            TC_OUTDENT                              = 0x88B,
            TC_PREFORMATTED                         = 0x88C,
            TC_ADDRESS                              = 0x88D,
            TC_BLINK                                = 0x88E,
            TC_DIV                                  = 0x88F,
            TC_RCINSERT                             = 0x899,
            TC_TABLEINSERT                          = 0x898,
            TC_CELLINSERT                           = 0x89A,
            TC_CAPTIONINSERT                        = 0x89B,
            TC_CELLMERGE                            = 0x89C,
            TC_CELLSPLIT                            = 0x89D,
            TC_CELLSELECT                           = 0x89E,
            TC_ROWSELECT                            = 0x89F,
            TC_COLUMNSELECT                         = 0x8A0,
            TC_TABLESELECT                          = 0x8A1,
            TC_TABLEPROPERTIES                      = 0x8A2,
            TC_CELLPROPERTIES                       = 0x8A3,
            TC_ROWINSERT                            = 0x8A4,
            TC_COLUMNINSERT                         = 0x8A5,
            TC_HELP_CONTENT                         = 0x8AC,
            TC_HELP_ABOUT                           = 0x8AD,
            TC_HELP_README                          = 0x8AE,
            TC_REMOVEFORMAT                         = 0x8B6,
            TC_PAGEINFO                             = 0x8B7,
            TC_TELETYPE                             = 0x8B8,
            TC_BLOCKFMT                             = 0x8BA,
            TC_SHOWHIDE_CODE                        = 0x8BB,
            TC_TABLE                                = 0x8BC,
            TC_COPYFORMAT                           = 0x8BD,
            TC_PASTEFORMAT                          = 0x8BE,
            TC_GOTO                                 = 0x8BF,
            TC_CHANGEFONT                           = 0x8C0,
            TC_CHANGEFONTSIZE                       = 0x8C1,
            TC_CHANGECASE                           = 0x8C6,
            TC_SHOWSPECIALCHAR                      = 0x8C9,
            TC_SUBSCRIPT                            = 0x8C7,
            TC_SUPERSCRIPT                          = 0x8C8,
            TC_CENTERALIGNPARA                      = 0x8CA,
            TC_LEFTALIGNPARA                        = 0x8CB,
            TC_RIGHTALIGNPARA                       = 0x8CC,
            TC_REMOVEPARAFORMAT                     = 0x8CD,
            TC_APPLYNORMAL                          = 0x8CE,
            TC_APPLYHEADING1                        = 0x8CF,
            TC_APPLYHEADING2                        = 0x8D0,
            TC_APPLYHEADING3                        = 0x8D1,
            TC_DOCPROPERTIES                        = 0x8D4,
            TC_ADDFAVORITES                         = 0x8D5,
            TC_COPYSHORTCUT                         = 0x8D6,
            TC_SAVEBACKGROUND                       = 0x8D7,
            TC_SETWALLPAPER                         = 0x8D8,
            TC_COPYBACKGROUND                       = 0x8D9,
            TC_CREATESHORTCUT                       = 0x8DA,
            TC_PAGE                                 = 0x8DB,
            TC_SAVETARGET                           = 0x8DC,
            TC_SHOWPICTURE                          = 0x8DD,
            TC_SAVEPICTURE                          = 0x8DE,
            TC_DYNSRCPLAY                           = 0x8DF,
            TC_DYNSRCSTOP                           = 0x8E0,
            TC_PRINTTARGET                          = 0x8E1,
            TC_IMGARTPLAY                           = 0x8E2,
            TC_IMGARTSTOP                           = 0x8E3,
            TC_IMGARTREWIND                         = 0x8E4,
            TC_PRINTQUERYJOBSPENDING                = 0x8E5,
            TC_SETDESKTOPITEM                       = 0x8E6,
            TC_CONTEXTMENU                          = 0x8E8,
            TC_ZOOMRATIO                            = 0x928,
            /// <summary>
            /// TC_ZOOMPERCENT is 0x32, the same as TC_JUSTIFYFULL, so a switch cannot list both
            /// labels and Enum.GetName may return either one.
            /// </summary>
            TC_ZOOMPERCENT                          = 0x0032,
            TC_GOBACKWARD                           = 0x8EA,
            TC_GOFORWARD                            = 0x8EB,
            TC_PRESTOP                              = 0x8EC,
            TC_CREATELINK                           = 0x8F2,
            TC_COPYCONTENT                          = 0x8F3,
            TC_LANGUAGE                             = 0x8F4,
            TC_GETPRINTTEMPLATE                     = 0x8F7,
            TC_RUNURLSCRIPT                         = 0x927,
            TC_TEMPLATE_PAGESETUP                   = 0x8FA,
            TC_REFRESH                              = 0x8FC,
            TC_STOPDOWNLOAD                         = 0x8FD,
            TC_ENABLE_INTERACTION                   = 0x8FE,
            TC_LAUNCHDEBUGGER                       = 0x906,
            TC_VIEWPRETRANSFORMSOURCE               = 0x943,
            TC_SAVEPRETRANSFORMSOURCE               = 0x942,
            TC_GETBLOCKFMTS                         = 0x8B9,
            TC_LOCALIZEEDITOR                       = 0x936,
            TC_ISTRUSTEDDLG                         = 0x934,
            TC_INLINEDIRLTR                         = 0x932,
            TC_INLINEDIRRTL                         = 0x933,
            TC_BLOCKDIRLTR                          = 0x930,
            TC_BLOCKDIRRTL                          = 0x931,
            TC_DIRLTR                               = 0x92E,
            TC_DIRRTL                               = 0x92F,
            TC_INSERTSPAN                           = 0x935,
            /// <summary>
            /// The MIME charset range runs from 0xE19 to 0xE73 inclusive, which is 91 IDs, and ends
            /// just below TC_MENUEXT_FIRST__ at 0xE74.
            /// </summary>
            TC_MIMECSET__FIRST__                    = 0xE19,
            TC_MIMECSET__LAST__                     = 0xE73,
            TC_AUTODETECT                           = 0x919,
            TC_SCRIPTDEBUGGER                       = 0x91A,
            /// <summary>
            /// These members are written in decimal, and 2331 to 2341 are 0x91B to 0x925, which
            /// fill the gap between TC_SCRIPTDEBUGGER and TC_SETDIRTY.
            /// </summary>
            TC_GETBYTESDOWNLOADED                   = 2331,
            TC_NOACTIVATENORMALOLECONTROLS          = 2332,
            TC_NOACTIVATEDESIGNTIMECONTROLS         = 2333,
            TC_NOACTIVATEJAVAAPPLETS                = 2334,
            TC_NOFIXUPURLSONPASTE                   = 0x91F,
            TC_EMPTYGLYPHTABLE                      = 2336,
            TC_ADDTOGLYPHTABLE                      = 2337,
            TC_REMOVEFROMGLYPHTABLE                 = 0x922,
            TC_REPLACEGLYPHCONTENTS                 = 2339,
            TC_SHOWWBRTAGS                          = 2340,
            TC_PERSISTSTREAMSYNC                    = 2341,
            TC_SETDIRTY                             = 0x926,
            TC_SHOWZEROBORDERATDESIGNTIME           = 0x918,
            TC_INSINPUTPASSWORD                     = 0x909,
            TC_INSINPUTHIDDEN                       = 0x908,
            TC_BREAKATNEXT                          = 0x907,
            TC_HTMLEDITMODE                         = 0x90C,
            TC_REGISTRYREFRESH                      = 0x90D,
            TC_COMPOSESETTINGS                      = 0x90E,
            TC_SHOWALLTAGS                          = 0x917,
            TC_SHOWMISCTAGS                         = 0x910,
            TC_SHOWALIGNEDSITETAGS                  = 0x911,
            TC_SHOWSCRIPTTAGS                       = 0x912,
            TC_SHOWSTYLETAGS                        = 0x913,
            TC_SHOWCOMMENTTAGS                      = 0x914,
            TC_SHOWAREATAGS                         = 0x915,
            TC_SHOWUNKNOWNTAGS                      = 0x916,
            TC_PARSECOMPLETE                        = 0x90B,
            TC_OVERWRITE                            = 0x90A,
            TC_ATOMICSELECTION                      = 0x95F,
            TC_RESPECTVISIBILITY_INDESIGN           = 0x965,
            TC_UPDATEPAGESTATUS                     = 0x968,
            TC_IME_ENABLE_RECONVERSION              = 0x969,
            TC_GETIPRINT                            = 0x963,
            TC_DISABLE_EDITFOCUS_UI                 = 0x964,
            TC_UI_OUTDENT                           = 0x967,
            TC_AUTOURLDETECT_MODE                   = 0x960,
            TC_IE50_PASTE                           = 0x961,
            TC_IE50_PASTE_MODE                      = 0x962,
            TC_OVERRIDE_CURSOR                      = 0x974,
            TC_CSSEDITING_LEVEL                     = 0x966,
            TC_ABSOLUTE_POSITION                    = 0x95D,
            TC_LIVERESIZE                           = 0x95E,
            TC_MULTIPLESELECTION                    = 0x959,
            TC_TWOD_POSITION                        = 0x95A,
            TC_TWOD_ELEMENT                         = 0x95B,
            TC_ONED_ELEMENT                         = 0x95C,
            TC_SCROLL_HERE                          = 0x94C,
            TC_SCROLL_TOP                           = 0x94D,
            TC_SCROLL_BOTTOM                        = 0x94E,
            TC_SCROLL_PAGEUP                        = 0x94F,
            TC_SCROLL_PAGEDOWN                      = 0x950,
            TC_SCROLL_UP                            = 0x951,
            TC_SCROLL_DOWN                          = 0x952,
            TC_SCROLL_LEFTEDGE                      = 0x953,
            TC_SCROLL_RIGHTEDGE                     = 0x954,
            TC_SCROLL_PAGELEFT                      = 0x955,
            TC_SCROLL_PAGERIGHT                     = 0x956,
            TC_SCROLL_LEFT                          = 0x957,
            TC_SCROLL_RIGHT                         = 0x958,
        }

        /// <summary>
        /// These negative values are named zoom modes, kept separate from the positive percentages
        /// used elsewhere.
        /// </summary>
        public enum TridentCommandsZoomPercent {
            ZOOM_PAGEWIDTH                          = -1,
            ZOOM_ONEPAGE                            = -2,
            ZOOM_TWOPAGES                           = -3,
            ZOOM_SELECTION                          = -4,
            ZOOM_FIT                                = -5
        };

        /// <summary>
        /// The handle arrives as an int and is cast to a native pointer, so on a 64-bit process any
        /// handle bits above 32 are lost in both directions.
        /// </summary>
        public static unsafe int SetFocus(int hWnd) {
            // user32 is only there on Windows: elsewhere the focus is left where it is.
            return Environment.OSVersion.Platform == PlatformID.Win32NT ? (int)Module.SetFocus((HWND__*)hWnd) : 0;
        }

        /// <summary>
        /// The group of the engine's own commands, CGID_MSHTML {DE4BA900-59CA-11CF-9592-444553540000}.
        /// </summary>
        private static GUID MSHTMLCommandGroup() {
            GUID group = new GUID();
            group.Data1 = 0xDE4BA900;
            group.Data2 = 0x59CA;
            group.Data3 = 0x11CF;
            group.Data4 = new byte[] { 0x95, 0x92, 0x44, 0x45, 0x53, 0x54, 0x00, 0x00 };
            return group;
        }

        /// <summary>
        /// Writes the markup into the document and closes it; writing to a loaded document
        /// replaces it, and closing lets the document finish loading.
        /// </summary>
        public static void InsertHTMLIntoTrident(object trident, string html) {
            IHTMLDocument2 document = (IHTMLDocument2)trident;
            document.write(html);
            document.close();
        }

        /// <summary>
        /// Reads the page at the URL (a file path or a file, http or https URL) and writes it into
        /// the document.
        /// </summary>
        public static void InsertUrlIntoTrident(object trident, string url) {
            using (WebClient client = new WebClient()) {
                client.Encoding = Encoding.UTF8;
                InsertHTMLIntoTrident(trident, client.DownloadString(url));
            }
        }

        /// <summary>
        /// Asks the document for one command's state and reads the OLECMDF flags back.
        /// </summary>
        public static void QueryStatus(object trident, TridentCommands cmd, ref bool enabled, ref bool latched, ref bool ninched) {
            GUID group = MSHTMLCommandGroup();
            _tagOLECMD command = new _tagOLECMD();
            command.cmdID = (uint)cmd;
            _tagOLECMDTEXT text = new _tagOLECMDTEXT();
            ((IOleCommandTarget)trident).QueryStatus(ref group, 1, ref command, ref text);
            OleCommandState state = (OleCommandState)command.cmdf;
            enabled = (state & OleCommandState.OLECMDF_ENABLED) != 0;
            latched = (state & OleCommandState.OLECMDF_LATCHED) != 0;
            ninched = (state & OleCommandState.OLECMDF_NINCHED) != 0;
        }

        public static void ExecCommand(object trident, TridentCommands cmd) {
            ExecCommand(trident, cmd, null);
        }

        /// <summary>
        /// Carries out a command with the engine's default prompting; param goes in, and what the
        /// command hands out comes back.
        /// </summary>
        public static object ExecCommand(object trident, TridentCommands cmd, object param) {
            GUID group = MSHTMLCommandGroup();
            object result = null;
            ((IOleCommandTarget)trident).Exec(ref group, (uint)cmd, OLECMDEXECOPT_DODEFAULT, ref param, ref result);
            return result;
        }

        /// <summary>
        /// This copies a native GUID field by field: a 4-byte Data1, two 2-byte words at offsets 4
        /// and 6, and eight single bytes at offsets 8 to 15.
        /// </summary>
        private static unsafe Guid ConvertGUID(_GUID* guid) {
            // Reading the words through the native pointer uses the machine's byte order,
            // which keeps the same layout as the source struct.
            return new Guid(*(uint*)guid, *(ushort*)&((byte*)guid)[4], *(ushort*)&((byte*)guid)[6], ((byte*)guid)[8], ((byte*)guid)[9], ((byte*)guid)[10], ((byte*)guid)[11], ((byte*)guid)[12], ((byte*)guid)[13], ((byte*)guid)[14], ((byte*)guid)[15]);
        }
    }
}
