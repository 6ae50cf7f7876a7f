/*
 * Contract that exposes a read-only version string.
 */
using System;

namespace JaltaRix
{
	public interface IBuildInfo
	{
		string Version { get; }
	}
}
