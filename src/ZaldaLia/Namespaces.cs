// Namespaces the screens import (using) of which nothing is called.
namespace ZaldaLia.Campaigns { }
namespace ZaldaLia.Data { }
namespace ZaldaLia.Core.Common.Network { }
namespace ZaldaLia.ClanSystem.Helpers { }
