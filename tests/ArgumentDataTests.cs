/*
 * Checks that ArgumentData turns its text into a string, a number compared as the double 2.5, or a
 * GameStates member from "GameStates.RUNNING", and that a non-numeric NUMBER throws
 * FormatException.
 */
using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ArgumentDataTests
{
	static object Value(ArgumentData.paramType type, string value) => new ArgumentData { type = type, paramValue = value }.typedParamValue;

	[Fact]
	public void GivesTheStringANumberAndAnEnumValue()
	{
		Assert.Equal("wood", Value(ArgumentData.paramType.STRING, "wood"));
		Assert.Equal(2.5, Value(ArgumentData.paramType.NUMBER, "2.5"));
		Assert.Equal(GameStates.RUNNING, Value(ArgumentData.paramType.ENUM, "GameStates.RUNNING"));
		Assert.Throws<FormatException>(() => Value(ArgumentData.paramType.NUMBER, "two"));
	}
}
