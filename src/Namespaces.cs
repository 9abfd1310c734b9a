// Namespaces the first commit's files import but take no name from; each only needs to exist.
namespace BeldeVia.CustomData { }
namespace BeldeVia.CustomData.Equipment { }
namespace BeldeVia.CustomData.Persistbale { }
namespace BeldeVia.Debuger { }
namespace BeldeVia.UI { }
namespace Config { }
namespace DataTable { }
namespace com.game { }
namespace com.game.manager { }
namespace com.game.module.Effect { }
namespace com.game.Public.Message { }
namespace Utils { }
namespace Weblibrary { }
