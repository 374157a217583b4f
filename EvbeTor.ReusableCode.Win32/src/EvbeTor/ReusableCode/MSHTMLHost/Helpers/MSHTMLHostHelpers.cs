/*
 * Gives a program that hosts the MSHTML engine static helpers, plus the numeric constants they
 * need, to load markup or a downloaded page into a document and to query or run the engine's
 * editing and view commands. Each helper takes the document as a plain object and casts it to the
 * interface it needs: IHTMLDocument2 for writing and IOleCommandTarget for commands. An object
 * that lacks the interface therefore fails with an InvalidCastException at the call. The command
 * helpers build the engine's command-group GUID on each call and send a TridentCommands value as
 * the command ID; the other enums give names to OLE and download-control values. No state is kept
 * between calls, and SetFocus reaches user32 through Module only on Windows NT platforms.
 */
using System;
using System.Net;
using System.Text;
using EvbeTor.OleIdl;
using mshtml;

namespace EvbeTor.ReusableCode.MSHTMLHost.Helpers {
    /// <summary>
    /// Every method is static and the only field is a constant, so callers never need an instance
    /// and nothing carries over from one call to the next.
    /// </summary>
    public class MSHTMLHostHelpers {

        /// <summary>
        /// The only exec option this class passes; it is typed uint to match the Exec parameter, so
        /// ExecCommand can hand it over without a cast.
        /// </summary>
        private const uint OLECMDEXECOPT_DODEFAULT = 0;

        /// <summary>
        /// Flags lets these be combined with bitwise OR: for example DLCTL_SILENT |
        /// DLCTL_NO_SCRIPTS gives 0x40000080, and ToString on that value lists both names.
        /// </summary>
        [Flags]
        public enum AmbientDownloadControl {
            /// <summary>
            /// The four highest bits do not fit a positive int, so they are written with unchecked
            /// casts and come out negative; DLCTL_OFFLINE, for instance, equals int.MinValue.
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
            /// Each remaining member is a single bit from 0x10 up to 0x40000, and 0x80000 through
            /// 0x8000000 have no member, so testing with &amp; against any one of these names
            /// checks exactly one bit.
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
            /// <summary>
            /// Bits 0x1 to 0x8 have no member, so DLCTL_DLIMAGES is the lowest named flag.
            /// </summary>
            DLCTL_DLIMAGES                          = 0x00000010,
        };

        /// <summary>
        /// A plain enum, not flags: the values 0, 1 and 2 are alternatives, and
        /// OLECLOSE_SAVEIFDIRTY is what a default-initialised field holds.
        /// </summary>
        public enum OleCloseValues {
            OLECLOSE_PROMPTSAVE                     = 2,
            OLECLOSE_NOSAVE                         = 1,
            OLECLOSE_SAVEIFDIRTY                    = 0,
        }

        /// <summary>
        /// These are HRESULT codes. Each is cast with unchecked to a negative int, so it can be
        /// compared directly with the int error code of a failed COM call; the five values run from
        /// 0x80040100 to 0x80040104.
        /// </summary>
        public enum OleCommandErrors {
            OLECMDERR_E_UNKNOWNGROUP                = unchecked((int)0x80040104),
            OLECMDERR_E_CANCELED                    = unchecked((int)0x80040103),
            OLECMDERR_E_NOHELP                      = unchecked((int)0x80040102),
            OLECMDERR_E_DISABLED                    = unchecked((int)0x80040101),
            OLECMDERR_E_NOTSUPPORTED                = unchecked((int)0x80040100)
        }

        /// <summary>
        /// This is how QueryStatus reads the cmdf field: a command reporting 0x0003 is
        /// OLECMDF_SUPPORTED | OLECMDF_ENABLED, which comes out as enabled true, latched false and
        /// ninched false.
        /// </summary>
        [Flags]
        public enum OleCommandState {
            /// <summary>
            /// Each member is one bit from 0x0001 up to 0x0020, so any mix of them fits in the low
            /// byte of cmdf.
            /// </summary>
            OLECMDF_DEFHIDEONCTXTMENU               = 0x0020,
            OLECMDF_INVISIBLE                       = 0x0010,
            OLECMDF_NINCHED                         = 0x0008,
            OLECMDF_LATCHED                         = 0x0004,
            OLECMDF_ENABLED                         = 0x0002,
            OLECMDF_SUPPORTED                       = 0x0001,
        }

        /// <summary>
        /// Standard OLE command IDs, written from highest to lowest with the decimal value in a
        /// trailing comment; every ID from 1 to 48 is present once, with no gaps and no repeats.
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
            /// <summary>
            /// OLECMDID_OPEN is 1, so no member is zero and a default-initialised field of this
            /// type holds a value with no name.
            /// </summary>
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
            /// <summary>
            /// Verbs -6 to -1 form a contiguous run below OLEIVERB_PRIMARY; positive verb numbers
            /// have no member here.
            /// </summary>
            OLEIVERB_DISCARDUNDOSTATE               = -6,
            OLEIVERB_INPLACEACTIVATE                = -5,
            OLEIVERB_UIACTIVATE                     = -4,
            OLEIVERB_HIDE                           = -3,
            OLEIVERB_OPEN                           = -2,
            OLEIVERB_SHOW                           = -1,
            OLEIVERB_PRIMARY                        = 0
        }

        /// <summary>
        /// DISPID_READYSTATE is -525; standard dispatch IDs are negative, which keeps them apart
        /// from the positive IDs an object assigns to its own members.
        /// </summary>
        public enum TridentAdvisoryIDS {
            DISPID_READYSTATE                       = -525,
        }

        /// <summary>
        /// Members are grouped by purpose rather than sorted by value, so check for a clash before
        /// adding a value; IDM_UNKNOWN is zero and is what a default-initialised field holds.
        /// </summary>
        public enum TridentCommands {
            IDM_UNKNOWN                             = 0,
            /// <summary>
            /// The alignment and layout block fills 0x01 to 0x0E but is listed out of value order:
            /// IDM_ALIGNBOTTOM is 0x01 and IDM_ALIGNTOP is 0x06.
            /// </summary>
            IDM_ALIGNLEFT                           = 0x03,
            IDM_ALIGNRIGHT                          = 0x04,
            IDM_ALIGNTOP                            = 0x06,
            IDM_ALIGNBOTTOM                         = 0x01,
            IDM_ALIGNHORIZONTALCENTERS              = 0x02,
            IDM_ALIGNVERTICALCENTERS                = 0x07,
            IDM_ALIGNTOGRID                         = 0x05,
            IDM_ARRANGEBOTTOM                       = 0x08,
            IDM_ARRANGERIGHT                        = 0x09,
            IDM_BRINGFORWARD                        = 0x0A,
            IDM_BRINGTOFRONT                        = 0x0B,
            IDM_CENTERHORIZONTALLY                  = 0x0C,
            IDM_CENTERVERTICALLY                    = 0x0D,
            IDM_CODE                                = 0x0E,
            /// <summary>
            /// The values 0x0F and 0x10 are skipped here; IDM_COPY and IDM_CUT take them further
            /// down, next to IDM_PASTE.
            /// </summary>
            IDM_DELETE                              = 0x11,
            IDM_FONTNAME                            = 0x12,
            IDM_FONTSIZE                            = 0x13,
            IDM_GROUP                               = 0x14,
            IDM_HORIZSPACECONCATENATE               = 0x15,
            IDM_HORIZSPACEDECREASE                  = 0x16,
            IDM_HORIZSPACEINCREASE                  = 0x17,
            IDM_HORIZSPACEMAKEEQUAL                 = 0x18,
            IDM_INSERTOBJECT                        = 0x19,
            /// <summary>
            /// 0x1A to 0x1D and 0x1F belong to IDM_PASTE, IDM_PRINT, IDM_PROPERTIES, IDM_REDO and
            /// IDM_SELECTALL further down. Once those are counted, every value from 0x01 to 0x61
            /// has a member, so a new command placed in that range would clash.
            /// </summary>
            IDM_MULTILEVELREDO                      = 0x1E,
            IDM_SENDBACKWARD                        = 0x20,
            IDM_SENDTOBACK                          = 0x21,
            IDM_SHOWTABLE                           = 0x22,
            IDM_SIZETOCONTROL                       = 0x23,
            IDM_SIZETOCONTROLHEIGHT                 = 0x24,
            IDM_SIZETOCONTROLWIDTH                  = 0x25,
            IDM_SIZETOFIT                           = 0x26,
            IDM_SIZETOGRID                          = 0x27,
            IDM_SNAPTOGRID                          = 0x28,
            IDM_TABORDER                            = 0x29,
            IDM_TOOLBOX                             = 0x2A,
            /// <summary>
            /// 0x2B, between IDM_TOOLBOX and this member, belongs to IDM_UNDO further down.
            /// </summary>
            IDM_MULTILEVELUNDO                      = 0x2C,
            IDM_UNGROUP                             = 0x2D,
            IDM_VERTSPACECONCATENATE                = 0x2E,
            IDM_VERTSPACEDECREASE                   = 0x2F,
            IDM_VERTSPACEINCREASE                   = 0x30,
            IDM_VERTSPACEMAKEEQUAL                  = 0x31,
            IDM_PASTE                               = 0x1A,
            IDM_CUT                                 = 0x10,
            IDM_COPY                                = 0x0F,
            /// <summary>
            /// The formatting block from here to IDM_FIND runs in value order, 0x32 to 0x43.
            /// </summary>
            IDM_JUSTIFYFULL                         = 0x32,
            IDM_BACKCOLOR                           = 0x33,
            IDM_BOLD                                = 0x34,
            IDM_BORDERCOLOR                         = 0x35,
            IDM_FLAT                                = 0x36,
            IDM_FORECOLOR                           = 0x37,
            IDM_ITALIC                              = 0x38,
            IDM_JUSTIFYCENTER                       = 0x39,
            IDM_JUSTIFYGENERAL                      = 0x3A,
            IDM_JUSTIFYLEFT                         = 0x3B,
            IDM_JUSTIFYRIGHT                        = 0x3C,
            IDM_RAISED                              = 0x3D,
            IDM_SUNKEN                              = 0x3E,
            IDM_UNDERLINE                           = 0x3F,
            IDM_CHISELED                            = 0x40,
            IDM_ETCHED                              = 0x41,
            IDM_SHADOWED                            = 0x42,
            IDM_FIND                                = 0x43,
            IDM_SHOWGRID                            = 0x45,
            /// <summary>
            /// IDM_STOP sits in this group but takes its value from the 0x85x range.
            /// </summary>
            IDM_STOP                                = 0x85A,
            /// <summary>
            /// IDM_GETZOOM (0x44) fills the slot between IDM_FIND and IDM_SHOWGRID. Its numerator
            /// and denominator partners sit at 0x929 and 0x92A, right after IDM_ZOOMRATIO at 0x928.
            /// </summary>
            IDM_GETZOOM                             = 0x44,
            IDM_GETZOOMNUMERATOR                    = 0x929,
            IDM_GETZOOMDENOMINATOR                  = 0x92A,
            IDM_SELECTALL                           = 0x1F,
            IDM_UNDO                                = 0x2B,
            IDM_REDO                                = 0x1D,
            IDM_PROPERTIES                          = 0x1C,
            /// <summary>
            /// The 0x7D0 block is scattered and mostly descending: IDM_OPEN is 0x7D0 (2000) and
            /// IDM_SHOWPAGESETUP is 0x7DB (2011), while IDM_PRINT on a later line is 0x1B and
            /// belongs to the low block.
            /// </summary>
            IDM_CLEARSELECTION                      = 0x7D7,
            IDM_PASTESPECIAL                        = 0x7D6,
            IDM_SPELL                               = 0x7D5,
            IDM_PAGESETUP                           = 0x7D4,
            /// <summary>
            /// IDM_PRINT is 0x1B while OLECMDID_PRINT is 6, so names shared with OleCommands do not
            /// share values. A TridentCommands value only makes sense in the engine's own command
            /// group that QueryStatus and ExecCommand send.
            /// </summary>
            IDM_PRINT                               = 0x1B,
            IDM_SHOWPAGESETUP                       = 0x7DB,
            IDM_SHOWPRINT                           = 0x7DA,
            IDM_PRINTPREVIEW                        = 0x7D3,
            IDM_SAVECOPYAS                          = 0x7D2,
            /// <summary>
            /// IDM_SAVE and IDM_SAVEAS use 0x46 and 0x47 in the low block, while IDM_SAVECOPYAS
            /// sits at 0x7D2 with the other file commands.
            /// </summary>
            IDM_SAVEAS                              = 0x47,
            IDM_SAVE                                = 0x46,
            IDM_NEW                                 = 0x7D1,
            IDM_OPEN                                = 0x7D0,
            /// <summary>
            /// IDM_MENUEXT_COUNT is one past IDM_MENUEXT_LAST__, and the range from 0xE74 to 0xE94
            /// inclusive holds 33 IDs.
            /// </summary>
            IDM_MENUEXT_COUNT                       = 0xE95,
            IDM_MENUEXT_LAST__                      = 0xE94,
            IDM_MENUEXT_FIRST__                     = 0xE74,
            IDM_OBJECTVERBLIST0                     = 0x48,
            IDM_OBJECTVERBLIST1                     = 0x49,
            IDM_OBJECTVERBLIST2                     = 0x4A,
            IDM_OBJECTVERBLIST3                     = 0x4B,
            IDM_OBJECTVERBLIST4                     = 0x4C,
            IDM_OBJECTVERBLIST5                     = 0x4D,
            IDM_OBJECTVERBLIST6                     = 0x4E,
            IDM_OBJECTVERBLIST7                     = 0x4F,
            IDM_OBJECTVERBLIST8                     = 0x50,
            IDM_OBJECTVERBLIST9                     = 0x51,
            /// <summary>
            /// IDM_OBJECTVERBLISTLAST is the same value as IDM_OBJECTVERBLIST9, so the verb-list
            /// slots are 0x48 through 0x51, ten in all.
            /// </summary>
            IDM_OBJECTVERBLISTLAST                  = 0x51,
            IDM_CONVERTOBJECT                       = 0x52,
            IDM_CUSTOMCONTROL                       = 0x53,
            IDM_CUSTOMIZEITEM                       = 0x54,
            IDM_RENAME                              = 0x55,
            IDM_IMPORT                              = 0x56,
            IDM_NEWPAGE                             = 0x57,
            IDM_MOVE                                = 0x58,
            IDM_CANCEL                              = 0x59,
            IDM_FONT                                = 0x5A,
            IDM_STRIKETHROUGH                       = 0x5B,
            IDM_DELETEWORD                          = 0x5C,
            IDM_EXECPRINT                           = 0x5D,
            IDM_JUSTIFYNONE                         = 0x5E,
            IDM_TRISTATEBOLD                        = 0x5F,
            IDM_TRISTATEITALIC                      = 0x60,
            IDM_TRISTATEUNDERLINE                   = 0x61,
            /// <summary>
            /// The insert and editing block runs in value order from 0x842 to 0x850; 0x851 and
            /// 0x856 have no member.
            /// </summary>
            IDM_INSINPUTIMAGE                       = 0x842,
            IDM_INSINPUTBUTTON                      = 0x843,
            IDM_INSINPUTRESET                       = 0x844,
            IDM_INSINPUTSUBMIT                      = 0x845,
            IDM_INSINPUTUPLOAD                      = 0x846,
            IDM_INSFIELDSET                         = 0x847,
            IDM_PASTEINSERT                         = 0x848,
            IDM_REPLACE                             = 0x849,
            IDM_EDITSOURCE                          = 0x84A,
            IDM_BOOKMARK                            = 0x84B,
            IDM_HYPERLINK                           = 0x84C,
            IDM_UNLINK                              = 0x84D,
            IDM_BROWSEMODE                          = 0x84E,
            IDM_EDITMODE                            = 0x84F,
            IDM_UNBOOKMARK                          = 0x850,
            IDM_TOOLBARS                            = 0x852,
            IDM_STATUSBAR                           = 0x853,
            IDM_FORMATMARK                          = 0x854,
            IDM_TEXTONLY                            = 0x855,
            IDM_OPTIONS                             = 0x857,
            IDM_FOLLOWLINKC                         = 0x858,
            IDM_FOLLOWLINKN                         = 0x859,
            /// <summary>
            /// IDM_FOLLOW_ANCHOR is 0x7D8 and belongs with the 0x7D0 block rather than the 0x85x
            /// values around it.
            /// </summary>
            IDM_FOLLOW_ANCHOR                       = 0x7D8,
            /// <summary>
            /// 0x85A, between IDM_FOLLOWLINKN and this member, is IDM_STOP.
            /// </summary>
            IDM_VIEWSOURCE                          = 0x85B,
            IDM_ZOOMPOPUP                           = 0x85C,
            /// <summary>
            /// The five baseline font sizes take 0x85D to 0x861 in order, so size n is 0x85C + n;
            /// for example, IDM_BASELINEFONT3 is 0x85C + 3 = 0x85F.
            /// </summary>
            IDM_BASELINEFONT1                       = 0x85D,
            IDM_BASELINEFONT2                       = 0x85E,
            IDM_BASELINEFONT3                       = 0x85F,
            IDM_BASELINEFONT4                       = 0x860,
            IDM_BASELINEFONT5                       = 0x861,
            /// <summary>
            /// 0x862 to 0x865 have no member, and the block resumes here at 0x866.
            /// </summary>
            IDM_HORIZONTALLINE                      = 0x866,
            IDM_LINEBREAKNORMAL                     = 0x867,
            IDM_LINEBREAKLEFT                       = 0x868,
            IDM_LINEBREAKRIGHT                      = 0x869,
            IDM_LINEBREAKBOTH                       = 0x86A,
            IDM_NONBREAK                            = 0x86B,
            IDM_SPECIALCHAR                         = 0x86C,
            IDM_HTMLSOURCE                          = 0x86D,
            IDM_IFRAME                              = 0x86E,
            IDM_HTMLCONTAIN                         = 0x86F,
            /// <summary>
            /// 0x870 has no member; the inserts from IDM_TEXTBOX to IDM_HTMLAREA run from 0x871 to
            /// 0x882 in order.
            /// </summary>
            IDM_TEXTBOX                             = 0x871,
            IDM_TEXTAREA                            = 0x872,
            IDM_CHECKBOX                            = 0x873,
            IDM_RADIOBUTTON                         = 0x874,
            IDM_DROPDOWNBOX                         = 0x875,
            IDM_LISTBOX                             = 0x876,
            IDM_BUTTON                              = 0x877,
            IDM_IMAGE                               = 0x878,
            IDM_OBJECT                              = 0x879,
            IDM_ONED                                = 0x87A,
            IDM_IMAGEMAP                            = 0x87B,
            IDM_FILE                                = 0x87C,
            IDM_COMMENT                             = 0x87D,
            IDM_SCRIPT                              = 0x87E,
            IDM_JAVAAPPLET                          = 0x87F,
            IDM_PLUGIN                              = 0x880,
            IDM_PAGEBREAK                           = 0x881,
            IDM_HTMLAREA                            = 0x882,
            /// <summary>
            /// 0x883 is skipped; the paragraph and list formats take 0x884 to 0x88F.
            /// </summary>
            IDM_PARAGRAPH                           = 0x884,
            IDM_FORM                                = 0x885,
            IDM_MARQUEE                             = 0x886,
            IDM_LIST                                = 0x887,
            IDM_ORDERLIST                           = 0x888,
            IDM_UNORDERLIST                         = 0x889,
            IDM_INDENT                              = 0x88A,
            IDM_OUTDENT                             = 0x88B,
            IDM_PREFORMATTED                        = 0x88C,
            IDM_ADDRESS                             = 0x88D,
            IDM_BLINK                               = 0x88E,
            IDM_DIV                                 = 0x88F,
            /// <summary>
            /// IDM_RCINSERT (0x899) is listed ahead of IDM_TABLEINSERT (0x898). The table commands
            /// fill 0x898 to 0x8A5, with nothing between 0x890 and 0x897.
            /// </summary>
            IDM_RCINSERT                            = 0x899,
            IDM_TABLEINSERT                         = 0x898,
            IDM_CELLINSERT                          = 0x89A,
            IDM_CAPTIONINSERT                       = 0x89B,
            IDM_CELLMERGE                           = 0x89C,
            IDM_CELLSPLIT                           = 0x89D,
            IDM_CELLSELECT                          = 0x89E,
            IDM_ROWSELECT                           = 0x89F,
            IDM_COLUMNSELECT                        = 0x8A0,
            IDM_TABLESELECT                         = 0x8A1,
            IDM_TABLEPROPERTIES                     = 0x8A2,
            IDM_CELLPROPERTIES                      = 0x8A3,
            IDM_ROWINSERT                           = 0x8A4,
            IDM_COLUMNINSERT                        = 0x8A5,
            IDM_HELP_CONTENT                        = 0x8AC,
            IDM_HELP_ABOUT                          = 0x8AD,
            IDM_HELP_README                         = 0x8AE,
            /// <summary>
            /// Every value from 0x8B6 to 0x8C1 is used, with IDM_GETBLOCKFMTS taking 0x8B9 much
            /// further down.
            /// </summary>
            IDM_REMOVEFORMAT                        = 0x8B6,
            IDM_PAGEINFO                            = 0x8B7,
            IDM_TELETYPE                            = 0x8B8,
            IDM_BLOCKFMT                            = 0x8BA,
            IDM_SHOWHIDE_CODE                       = 0x8BB,
            IDM_TABLE                               = 0x8BC,
            IDM_COPYFORMAT                          = 0x8BD,
            IDM_PASTEFORMAT                         = 0x8BE,
            IDM_GOTO                                = 0x8BF,
            IDM_CHANGEFONT                          = 0x8C0,
            IDM_CHANGEFONTSIZE                      = 0x8C1,
            /// <summary>
            /// The next three values are listed out of order: IDM_SUBSCRIPT is 0x8C7,
            /// IDM_SUPERSCRIPT 0x8C8 and IDM_SHOWSPECIALCHAR 0x8C9.
            /// </summary>
            IDM_CHANGECASE                          = 0x8C6,
            IDM_SHOWSPECIALCHAR                     = 0x8C9,
            IDM_SUBSCRIPT                           = 0x8C7,
            IDM_SUPERSCRIPT                         = 0x8C8,
            IDM_CENTERALIGNPARA                     = 0x8CA,
            IDM_LEFTALIGNPARA                       = 0x8CB,
            IDM_RIGHTALIGNPARA                      = 0x8CC,
            IDM_REMOVEPARAFORMAT                    = 0x8CD,
            IDM_APPLYNORMAL                         = 0x8CE,
            /// <summary>
            /// The headings count up from IDM_APPLYNORMAL at 0x8CE, so heading n is 0x8CE + n;
            /// IDM_APPLYHEADING2 is 0x8D0.
            /// </summary>
            IDM_APPLYHEADING1                       = 0x8CF,
            IDM_APPLYHEADING2                       = 0x8D0,
            IDM_APPLYHEADING3                       = 0x8D1,
            /// <summary>
            /// 0x8D2 and 0x8D3 are unassigned; from here to IDM_SETDESKTOPITEM the values run
            /// without a break from 0x8D4 to 0x8E6, and 0x8E7 is skipped before IDM_CONTEXTMENU.
            /// </summary>
            IDM_DOCPROPERTIES                       = 0x8D4,
            IDM_ADDFAVORITES                        = 0x8D5,
            IDM_COPYSHORTCUT                        = 0x8D6,
            IDM_SAVEBACKGROUND                      = 0x8D7,
            IDM_SETWALLPAPER                        = 0x8D8,
            IDM_COPYBACKGROUND                      = 0x8D9,
            IDM_CREATESHORTCUT                      = 0x8DA,
            IDM_PAGE                                = 0x8DB,
            IDM_SAVETARGET                          = 0x8DC,
            IDM_SHOWPICTURE                         = 0x8DD,
            IDM_SAVEPICTURE                         = 0x8DE,
            IDM_DYNSRCPLAY                          = 0x8DF,
            IDM_DYNSRCSTOP                          = 0x8E0,
            IDM_PRINTTARGET                         = 0x8E1,
            IDM_IMGARTPLAY                          = 0x8E2,
            IDM_IMGARTSTOP                          = 0x8E3,
            IDM_IMGARTREWIND                        = 0x8E4,
            IDM_PRINTQUERYJOBSPENDING               = 0x8E5,
            IDM_SETDESKTOPITEM                      = 0x8E6,
            IDM_CONTEXTMENU                         = 0x8E8,
            IDM_ZOOMRATIO                           = 0x928,
            /// <summary>
            /// IDM_ZOOMPERCENT is 0x32, the same as IDM_JUSTIFYFULL, so a switch cannot list both
            /// labels and Enum.GetName may return either one.
            /// </summary>
            IDM_ZOOMPERCENT                         = 0x0032,
            /// <summary>
            /// IDM_GOBACKWARD, IDM_GOFORWARD and IDM_PRESTOP take 0x8EA to 0x8EC; 0x8E9 has no
            /// member.
            /// </summary>
            IDM_GOBACKWARD                          = 0x8EA,
            IDM_GOFORWARD                           = 0x8EB,
            IDM_PRESTOP                             = 0x8EC,
            IDM_CREATELINK                          = 0x8F2,
            IDM_COPYCONTENT                         = 0x8F3,
            IDM_LANGUAGE                            = 0x8F4,
            IDM_GETPRINTTEMPLATE                    = 0x8F7,
            IDM_RUNURLSCRIPT                        = 0x927,
            IDM_TEMPLATE_PAGESETUP                  = 0x8FA,
            IDM_REFRESH                             = 0x8FC,
            IDM_STOPDOWNLOAD                        = 0x8FD,
            IDM_ENABLE_INTERACTION                  = 0x8FE,
            /// <summary>
            /// Every value from 0x906 to 0x92A except 0x90F is taken by members scattered over the
            /// following lines, so look through all of them before choosing a value in that range.
            /// </summary>
            IDM_LAUNCHDEBUGGER                      = 0x906,
            IDM_VIEWPRETRANSFORMSOURCE              = 0x943,
            IDM_SAVEPRETRANSFORMSOURCE              = 0x942,
            IDM_GETBLOCKFMTS                        = 0x8B9,
            IDM_LOCALIZEEDITOR                      = 0x936,
            IDM_ISTRUSTEDDLG                        = 0x934,
            IDM_INLINEDIRLTR                        = 0x932,
            IDM_INLINEDIRRTL                        = 0x933,
            IDM_BLOCKDIRLTR                         = 0x930,
            IDM_BLOCKDIRRTL                         = 0x931,
            /// <summary>
            /// The direction commands come in pairs, with LTR on the even value and RTL on the next
            /// odd one: 0x92E/0x92F for the plain form, 0x930/0x931 for blocks and 0x932/0x933 for
            /// inline text.
            /// </summary>
            IDM_DIRLTR                              = 0x92E,
            IDM_DIRRTL                              = 0x92F,
            IDM_INSERTSPAN                          = 0x935,
            /// <summary>
            /// The MIME charset range runs from 0xE19 to 0xE73 inclusive, which is 91 IDs, and ends
            /// just below IDM_MENUEXT_FIRST__ at 0xE74.
            /// </summary>
            IDM_MIMECSET__FIRST__                   = 0xE19,
            /// <summary>
            /// 0xE73 - 0xE19 is 0x5A (90), so a loop over the charset range has to include both
            /// ends to reach every ID.
            /// </summary>
            IDM_MIMECSET__LAST__                    = 0xE73,
            IDM_AUTODETECT                          = 0x919,
            IDM_SCRIPTDEBUGGER                      = 0x91A,
            /// <summary>
            /// These members are written in decimal, and 2331 to 2341 are 0x91B to 0x925, which
            /// fill the gap between IDM_SCRIPTDEBUGGER and IDM_SETDIRTY.
            /// </summary>
            IDM_GETBYTESDOWNLOADED                  = 2331,
            IDM_NOACTIVATENORMALOLECONTROLS         = 2332,
            IDM_NOACTIVATEDESIGNTIMECONTROLS        = 2333,
            IDM_NOACTIVATEJAVAAPPLETS               = 2334,
            /// <summary>
            /// 0x91F is 2335, so this member continues the decimal run in hex, between
            /// IDM_NOACTIVATEJAVAAPPLETS (2334) and IDM_EMPTYGLYPHTABLE (2336).
            /// </summary>
            IDM_NOFIXUPURLSONPASTE                  = 0x91F,
            IDM_EMPTYGLYPHTABLE                     = 2336,
            IDM_ADDTOGLYPHTABLE                     = 2337,
            /// <summary>
            /// 0x922 is 2338, in step with the decimal members on either side.
            /// </summary>
            IDM_REMOVEFROMGLYPHTABLE                = 0x922,
            IDM_REPLACEGLYPHCONTENTS                = 2339,
            IDM_SHOWWBRTAGS                         = 2340,
            IDM_PERSISTSTREAMSYNC                   = 2341,
            /// <summary>
            /// 0x926 is 2342, directly after IDM_PERSISTSTREAMSYNC at 2341.
            /// </summary>
            IDM_SETDIRTY                            = 0x926,
            /// <summary>
            /// From here to IDM_OVERWRITE the members fill 0x907 to 0x918 in mixed order, and 0x90F
            /// is the only value left unassigned.
            /// </summary>
            IDM_SHOWZEROBORDERATDESIGNTIME          = 0x918,
            IDM_INSINPUTPASSWORD                    = 0x909,
            IDM_INSINPUTHIDDEN                      = 0x908,
            IDM_BREAKATNEXT                         = 0x907,
            IDM_HTMLEDITMODE                        = 0x90C,
            IDM_REGISTRYREFRESH                     = 0x90D,
            IDM_COMPOSESETTINGS                     = 0x90E,
            /// <summary>
            /// IDM_SHOWALLTAGS is 0x917, one above the individual tag switches at 0x910 to 0x916
            /// that follow it.
            /// </summary>
            IDM_SHOWALLTAGS                         = 0x917,
            IDM_SHOWMISCTAGS                        = 0x910,
            IDM_SHOWALIGNEDSITETAGS                 = 0x911,
            IDM_SHOWSCRIPTTAGS                      = 0x912,
            IDM_SHOWSTYLETAGS                       = 0x913,
            IDM_SHOWCOMMENTTAGS                     = 0x914,
            IDM_SHOWAREATAGS                        = 0x915,
            IDM_SHOWUNKNOWNTAGS                     = 0x916,
            IDM_PARSECOMPLETE                       = 0x90B,
            IDM_OVERWRITE                           = 0x90A,
            /// <summary>
            /// The editing options from IDM_MULTIPLESELECTION to IDM_IME_ENABLE_RECONVERSION fill
            /// 0x959 to 0x969 with no gaps, though listed out of order. IDM_OVERRIDE_CURSOR stands
            /// apart at 0x974.
            /// </summary>
            IDM_ATOMICSELECTION                     = 0x95F,
            IDM_RESPECTVISIBILITY_INDESIGN          = 0x965,
            /// <summary>
            /// This is 0x968, while OLECMDID_UPDATEPAGESTATUS is 0x30, so the two cannot stand in
            /// for each other.
            /// </summary>
            IDM_UPDATEPAGESTATUS                    = 0x968,
            IDM_IME_ENABLE_RECONVERSION             = 0x969,
            IDM_GETIPRINT                           = 0x963,
            IDM_DISABLE_EDITFOCUS_UI                = 0x964,
            IDM_UI_OUTDENT                          = 0x967,
            IDM_AUTOURLDETECT_MODE                  = 0x960,
            IDM_IE50_PASTE                          = 0x961,
            IDM_IE50_PASTE_MODE                     = 0x962,
            IDM_OVERRIDE_CURSOR                     = 0x974,
            IDM_CSSEDITING_LEVEL                    = 0x966,
            IDM_ABSOLUTE_POSITION                   = 0x95D,
            IDM_LIVERESIZE                          = 0x95E,
            IDM_MULTIPLESELECTION                   = 0x959,
            IDM_TWOD_POSITION                       = 0x95A,
            IDM_TWOD_ELEMENT                        = 0x95B,
            IDM_ONED_ELEMENT                        = 0x95C,
            /// <summary>
            /// The scroll commands take 0x94C to 0x958 in value order, 13 IDs, directly below
            /// IDM_MULTIPLESELECTION at 0x959.
            /// </summary>
            IDM_SCROLL_HERE                         = 0x94C,
            IDM_SCROLL_TOP                          = 0x94D,
            IDM_SCROLL_BOTTOM                       = 0x94E,
            IDM_SCROLL_PAGEUP                       = 0x94F,
            IDM_SCROLL_PAGEDOWN                     = 0x950,
            IDM_SCROLL_UP                           = 0x951,
            IDM_SCROLL_DOWN                         = 0x952,
            IDM_SCROLL_LEFTEDGE                     = 0x953,
            IDM_SCROLL_RIGHTEDGE                    = 0x954,
            IDM_SCROLL_PAGELEFT                     = 0x955,
            IDM_SCROLL_PAGERIGHT                    = 0x956,
            IDM_SCROLL_LEFT                         = 0x957,
            IDM_SCROLL_RIGHT                        = 0x958,
        }

        /// <summary>
        /// The five values run from -1 down to -5, each one less than the member before it.
        /// </summary>
        public enum TridentCommandsZoomPercent {
            ZOOM_PAGEWIDTH                          = -1,
            ZOOM_ONEPAGE                            = -2,
            ZOOM_TWOPAGES                           = -3,
            ZOOM_SELECTION                          = -4,
            ZOOM_FIT                                = -5
        };

        /// <summary>
        /// Returns the handle of the window that had focus before, as an int, or 0 if there was
        /// none or the call failed. The int argument is turned straight into a window-handle
        /// pointer for the native call.
        /// </summary>
        public static unsafe int SetFocus(int hWnd) {
            // user32 is only there on Windows: elsewhere the focus is left where it is.
            return Environment.OSVersion.Platform == PlatformID.Win32NT ? (int)Module.SetFocus((HWND__*)hWnd) : 0;
        }

        /// <summary>
        /// The group of the engine's own commands, CGID_MSHTML {DE4BA900-59CA-11CF-9592-444553540000}.
        /// </summary>
        private static GUID MSHTMLCommandGroup() {
            // Built afresh on every call, so each caller gets its own GUID, with its own Data4
            // array, to pass by ref.
            GUID group = new GUID();
            group.Data1 = 0xDE4BA900;
            group.Data2 = 0x59CA;
            group.Data3 = 0x11CF;
            // Data4 holds the last eight bytes in the order they appear in the GUID's text form.
            group.Data4 = new byte[] { 0x95, 0x92, 0x44, 0x45, 0x53, 0x54, 0x00, 0x00 };
            return group;
        }

        /// <summary>
        /// Writes the markup into the document and closes it; writing to a loaded document
        /// replaces it, and closing lets the document finish loading.
        /// </summary>
        public static void InsertHTMLIntoTrident(object trident, string html) {
            // If trident does not implement IHTMLDocument2, the cast throws before anything is
            // written.
            IHTMLDocument2 document = (IHTMLDocument2)trident;
            // Must come before close: markup written after close would open a new document and
            // replace this one.
            document.write(html);
            document.close();
        }

        /// <summary>
        /// Reads the page at the URL (a file path or a file, http or https URL) and writes it into
        /// the document.
        /// </summary>
        public static void InsertUrlIntoTrident(object trident, string url) {
            // The using block disposes the WebClient whether the download and write finish or
            // throw.
            using (WebClient client = new WebClient()) {
                // Sets the encoding used to turn the downloaded bytes into a string.
                client.Encoding = Encoding.UTF8;
                // DownloadString runs first and blocks the caller until the whole page has
                // arrived. If it throws, for example with a WebException, the document is never
                // touched.
                InsertHTMLIntoTrident(trident, client.DownloadString(url));
            }
        }

        /// <summary>
        /// Asks the document for one command's state and reads the OLECMDF flags back.
        /// </summary>
        public static void QueryStatus(object trident, TridentCommands cmd, ref bool enabled, ref bool latched, ref bool ninched) {
            // The group tells the target how to read cmdID; here it is the engine's own group,
            // matching the TridentCommands numbering.
            GUID group = MSHTMLCommandGroup();
            _tagOLECMD command = new _tagOLECMD();
            // Every TridentCommands value is zero or positive, so the cast to uint keeps the
            // number unchanged.
            command.cmdID = (uint)cmd;
            // The call takes a text block by ref, but nothing is read back from it here.
            _tagOLECMDTEXT text = new _tagOLECMDTEXT();
            ((IOleCommandTarget)trident).QueryStatus(ref group, 1, ref command, ref text);
            // The target fills in cmdf; the cast lets each flag be tested by name. For cmdf
            // 0x0006, enabled and latched come out true and ninched false.
            OleCommandState state = (OleCommandState)command.cmdf;
            // OLECMDF_SUPPORTED is not reported, so a command that is supported but disabled (cmdf
            // 0x0001) gives false for all three outputs.
            enabled = (state & OleCommandState.OLECMDF_ENABLED) != 0;
            latched = (state & OleCommandState.OLECMDF_LATCHED) != 0;
            // On a normal return all three ref parameters are overwritten, so what they held on
            // entry does not matter.
            ninched = (state & OleCommandState.OLECMDF_NINCHED) != 0;
        }

        /// <summary>
        /// Runs a command that needs no input and drops whatever it hands back.
        /// </summary>
        public static void ExecCommand(object trident, TridentCommands cmd) {
            ExecCommand(trident, cmd, null);
        }

        /// <summary>
        /// Carries out a command with the engine's default prompting; param goes in, and what the
        /// command hands out comes back.
        /// </summary>
        public static object ExecCommand(object trident, TridentCommands cmd, object param) {
            // Each call builds its own group GUID, which Exec takes by ref.
            GUID group = MSHTMLCommandGroup();
            // Starts as null, so a command that hands nothing back returns null to the caller.
            object result = null;
            ((IOleCommandTarget)trident).Exec(ref group, (uint)cmd, OLECMDEXECOPT_DODEFAULT, ref param, ref result);
            // param went to Exec by ref, but only this method's copy can change; the caller's
            // argument is not updated.
            return result;
        }

        /// <summary>
        /// Copies a native GUID into a System.Guid by reading its sixteen bytes in place: bytes 0
        /// to 3 as one uint, 4 to 5 and 6 to 7 as ushorts, and 8 to 15 one at a time. The result
        /// therefore depends on the host's byte order matching the native layout.
        /// </summary>
        private static unsafe Guid ConvertGUID(_GUID* guid) {
            return new Guid(*(uint*)guid, *(ushort*)&((byte*)guid)[4], *(ushort*)&((byte*)guid)[6], ((byte*)guid)[8], ((byte*)guid)[9], ((byte*)guid)[10], ((byte*)guid)[11], ((byte*)guid)[12], ((byte*)guid)[13], ((byte*)guid)[14], ((byte*)guid)[15]);
        }
    }
}
