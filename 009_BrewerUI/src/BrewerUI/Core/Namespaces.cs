/*
 * Namespaces that the first commit's files import with "using" but that hold none of the types
 * they use.
 */
namespace Setting { }
namespace XMPClearDriverNS { }
namespace BrewerUI.AdvancedQueue { }
