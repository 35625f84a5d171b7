// Replacement for the SimpleJSON library: src/ only names its namespace in a `using` line.
// A namespace exists in C# only with a type in it, hence this empty placeholder.
namespace SimpleJSON
{
	internal class SimpleJSONPlaceholder
	{
	}
}
