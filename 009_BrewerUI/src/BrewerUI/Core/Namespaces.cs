/*
 * Namespaces that BrewerUI's files import with "using" but that hold none of the types they
 * use.
 */
namespace XMPClearDriverNS { }
namespace BrewerUI.AdvancedQueue { }
namespace Alvavex.UI.CommonStyle.Buttons { }
namespace Alvavex.UI.SeamlessRedux { }
namespace Alvavex.Log.Config { }
namespace Alvavex.Feedback { }
namespace Alvavex.IO { }
namespace Alvavex.WF { }
namespace Alvavex.WebServices.Connector { }
namespace Alvavex.PluginContract { }
namespace Alvavex.PackageManager.CommandLine { }
namespace Alvavex.Infrastructure { }
namespace Alvavex.CommandLine { }
namespace BrewerUI.Mouse { }
namespace BrewerUI.Licensing { }
namespace BrewerModelDotNet { }
namespace Cibfr.BrewerConnector { }
namespace ProgressForm { }
namespace BrewerUI.ProfileEditor { }
namespace Alvavex.UI.Neo.Converters { }
namespace Constants { }
namespace BrewerUI.Profiles { }
namespace BrewerUI.Forms.PDFOutputDlg { }
namespace BrewerUI.Models.MachineModel { }
namespace BrewerUI.MachineUI { }
