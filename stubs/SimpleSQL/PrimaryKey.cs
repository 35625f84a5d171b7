// Replacement for the SimpleSQL plug-in's [PrimaryKey] attribute: marks a row class's key property.
// Queries here only read and write by column name, so it is a plain marker.
using System;

namespace SimpleSQL
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class PrimaryKeyAttribute : Attribute
	{
	}
}
