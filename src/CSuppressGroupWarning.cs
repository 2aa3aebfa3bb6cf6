/*
 * Failure preprocessor for a transaction: each warning that a group has only one placed instance
 * is deleted, other failures stay, and processing always continues.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

public class CSuppressGroupWarning : IFailuresPreprocessor
{
	public virtual FailureProcessingResult PreprocessFailures(FailuresAccessor pFailuresAccessor)
	{
		IList<FailureMessageAccessor> warnings = pFailuresAccessor.GetFailureMessages(FailureSeverity.Warning);
		foreach (FailureMessageAccessor warning in warnings)
		{
			if (warning.GetFailureDefinitionId() == BuiltInFailures.GroupFailures.AtomViolationWhenOnePlaceInstance)
			{
				pFailuresAccessor.DeleteWarning(warning);
			}
		}
		return FailureProcessingResult.Continue;
	}
}
