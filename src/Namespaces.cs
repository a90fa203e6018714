// Namespaces that files still import although nothing of them is used any more.
namespace NodeInfo {}
namespace DeviceInfo {}
namespace MathExtension {}
namespace TUtil {}
namespace ErrorCtrlNameSpace {}
namespace DownLoadNameSpace {}
