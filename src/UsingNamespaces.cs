// Namespaces that using lines name and that hold nothing the game calls.
namespace Bears.UnitPooling { }
namespace DRARITEC.ParentalControl { }
namespace DRARITEC.Unity.Notifications { }
namespace DRARITEC.Zalravio.UI { }
namespace DRARITEC.Utils { }
