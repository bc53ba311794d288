/*
 * Names task fields for Gantt tasks: None is 0 and the default, and the fourteen fields take 1 for
 * Name through 14 for Notes.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Gantt_TaskProperty
    {
		None,
		Name,
		Mode,
		Calendar,
		Duration,
		DurationUnits,
		Start,
		Finish,
		PercentComplete,
		Deadline,
		ConstraintType,
		ConstraintDate,
		Predecessors,
		ResourceNames,
		Notes,
    }
}
