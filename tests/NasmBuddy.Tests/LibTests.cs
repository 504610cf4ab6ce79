/*
 * Checks two Lib collections: a growable array that appends when written at index Length and
 * converts to an array of only its used items, and a keyed array whose enumeration keeps the order
 * in which keys were first added.
 */
using System.Collections.Generic;

using Lib;
using Xunit;

namespace NasmBuddy.Tests
{
	public class LibTests
	{
		[Fact]
		public void DynamicArrayAppendsAtItsEndAndConvertsToJustTheUsedItems()
		{
			DynamicArray<char> line = new DynamicArray<char>();
			for (int i = 0; i < 40; ++i)
			{
				line[line.Length] = (char)('a' + i % 26);
			}
			line[1] = 'X';

			char[] items = (char[])line;

			Assert.Equal(40, items.Length);
			Assert.Equal("aXcd", new string(items, 0, 4));

			line.Clear();
			line[line.Length] = 'z';
			Assert.Equal(new[] { 'z' }, (char[])line);
		}

		[Fact]
		public void AssociativeArrayKeepsFirstAddedOrderThroughReplaceAndRemove()
		{
			AssociativeArray<object, string> jobs = new AssociativeArray<object, string>();
			object first = new object(), second = new object(), third = new object();
			jobs[first] = "a";
			jobs[second] = "b";
			jobs[third] = "c";

			jobs[first] = "A";
			jobs.Remove(second);
			jobs[second] = "B";

			Assert.Equal(3, jobs.Length);
			Assert.Equal("A", jobs[first]);
			// Replacing a key's value keeps its place, while removing and re-adding moves it to
			// the end, so the order is A, c, B.
			Assert.Equal(new List<string> { "A", "c", "B" }, new List<string>(jobs));
		}
	}
}
