// Namespaces that files name in using lines but that hold nothing.
namespace Email {}
namespace ExtensionMethods {}
namespace Assets.Scripts.Scenario {}
