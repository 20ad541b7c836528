/*
 * Serializable name/value pair whose stored string is read back as a string, a double or an enum
 * member, depending on its declared type.
 */
using UnityEngine;
using System;

[Serializable] 
public class ArgumentData {
	public enum paramType {
		STRING,
		NUMBER,
		ENUM
	};
	public string paramName;
	public string paramValue;
	public paramType type;

	public object typedParamValue {
		get {
			switch(type) {
			case paramType.STRING :
				return paramValue;
			case paramType.NUMBER:
				return Convert.ToDouble(paramValue);
			case paramType.ENUM:
				// The value is split at dots into a type name and a member name, e.g. "Dir.Left"
				// gives type "Dir" and member "Left".
				String[] components = paramValue.Split('.'); //enumName.enumValue
				string enumName = components[0];
				string enumValue = components[1];
				return Enum.Parse( Type.GetType(enumName), enumValue);
			}
			return null;
		}
	}
}
