// Replacement for the CodeStage Anti-Cheat Toolkit: src/ only names its namespace in `using` lines.
// A namespace exists in C# only with a type in it, hence this empty placeholder.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	internal class ObscuredTypesPlaceholder
	{
	}
}
