using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("QSurvey.Tests.ClassOrder", "QSurvey.Tests")]

namespace QSurvey.Tests
{
	/// <summary>
	/// Runs the test classes by name, so that every run, here and in CI, takes them in one order:
	/// the screens share the program's static state, and an order that a run has not taken before
	/// would first show itself in CI.
	/// </summary>
	public sealed class ClassOrder : ITestCollectionOrderer
	{
		public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
		{
			return testCollections.OrderBy(c => c.DisplayName, StringComparer.Ordinal);
		}
	}
}
