using System;

namespace JetBrains.Annotations
{
	/// <summary>
	/// Default 7 is Access, Assign and InstantiatedWithFixedConstructorSignature together.
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		Default = 7,
		Access = 1,
		Assign = 2,
		InstantiatedWithFixedConstructorSignature = 4,
		InstantiatedNoFixedConstructorSignature = 8
	}

	[Flags]
	public enum ImplicitUseTargetFlags
	{
		Default = 1,
		Itself = 1,
		Members = 2,
		/// <summary>
		/// WithMembers 3 is Itself plus Members.
		/// </summary>
		WithMembers = 3
	}
}
