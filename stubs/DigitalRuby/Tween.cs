// Stand-in for the DigitalRuby.Tween namespace, which the scripts import and use nothing from.
namespace DigitalRuby.Tween { internal class Imported { } }
