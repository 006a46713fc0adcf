// Stand-in for the IxteVik.Event namespace, which the scripts import and use nothing from.
namespace IxteVik.Event { internal class Imported { } }
