/*
 * Converts between JSON text and objects in stages. Deserialize has JsonTokenizer turn the text
 * into a flat token array, which JsonParser reads by recursive descent into nested
 * Dictionary<string, object>, object[], string, bool, long, ulong, float and null values. Map then
 * has ObjectMapper build the requested type from that tree, collecting mismatches as warnings
 * instead of throwing. Serialize writes objects back by reflection and adds a "$type" entry that
 * ObjectMapper uses to pick a subclass. SerializeCSharp writes the same data as C# initializer
 * text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Common.Json
{
	public class JSON
	{
		/// <summary>
		/// Each call uses its own ObjectMapper, so errors and the verbose path never carry over.
		/// Collected errors are logged as warnings, and the best-effort result is still returned.
		/// </summary>
		public static T Map<T>(object json, bool verbose = false)
		{
			var mapper = new ObjectMapper { verbose = verbose };
			var result = (T)mapper.toType(json, typeof(T));
			foreach(var error in mapper.errors) Debug.LogWarningFormat("{0}: {1}", error.expectedType, error.message);
			return result;
		}

		/// <summary>
		/// Only the first complete value is parsed and later tokens are ignored. Empty input gives
		/// no tokens and returns null, and parse errors throw.
		/// </summary>
		public static object Deserialize(string json)
		{
			JsonToken[] tokens = new JsonTokenizer(json).tokenize();
			JsonParser parser = new JsonParser(tokens);
			return parser.parse();
		}

		public static string Serialize(object o)
		{
			return Serialize(o, "\n", "\t", 0);
		}

		/// <summary>
		/// level is the nesting depth, used only to write that many indents after each newline.
		/// Enum and bool are checked before primitives, so enums become quoted names and bools
		/// become lowercase true/false instead of True/False.
		/// </summary>
		static string Serialize(object o, string newline, string indent, int level)
		{
			if(o == null) return "null";
			var sb = new StringBuilder();
			var t = o.GetType();
			if(o is Enum)
			{
				sb.AppendFormat("\"{0}\"", o);
			}
			else if(o is string)
			{
				sb.AppendFormat("\"{0}\"", Escape((string)o));
			}
			else if(o is bool)
			{
				sb.Append((bool)o ? "true" : "false");
			}
			else if(o.GetType().IsPrimitive)
			{
				// Invariant culture keeps a dot as the decimal separator, so 1.5f is written as
				// 1.5 on any locale.
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0}", o);
			}
			else if(o is Array)
			{
				var comma = false;
				sb.Append("[");
				level++;
				sb.Append(newline);
				var j = level;
				while(j-- > 0) { sb.Append(indent); }
				foreach (var item in (o as Array))
				{
					if(comma) {
						sb.Append(", ");
						sb.Append(newline);
						j = level;
						while(j-- > 0) { sb.Append(indent); }
					}
					comma = true;
					sb.Append(Serialize(item, newline, indent, level));
				}
				level--;
				sb.Append("]");
			}
			else
			{
				// Any other value, structs included, becomes an object of its public instance
				// fields. For example, type N.P with a = 1 gives { followed by the tab-indented
				// lines "a" : 1, and "$type" : "N.P", with } right after the last one.
				sb.Append("{");
				level++;
				sb.Append(newline);
				var j = level;
				while(j-- > 0) { sb.Append(indent); }
				var comma = false;
				foreach (var fld in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if(comma) {
						sb.Append(",");
						sb.Append(newline);
						j = level;
						while(j-- > 0) { sb.Append(indent); }
					}
					comma = true;
					sb.AppendFormat("\"{0}\" : ", fld.Name);
					sb.Append(Serialize(fld.GetValue(o), newline, indent, level));
				}
				if(comma) {
					sb.Append(",");
					sb.Append(newline);
					j = level;
					while(j-- > 0) { sb.Append(indent); }
				}
				// The full runtime type name lets ObjectMapper recreate a subclass that was stored
				// in a base-class field.
				sb.AppendFormat("\"$type\" : \"{0}\"", t.FullName);
				level--;
				sb.Append("}");
			}
			return sb.ToString();
		}
	    
		/// <summary>
		/// Writes C# initializer text: an object of type P with a = 1 and b = 2.5f becomes new P {
		/// a = 1, b = 2.5f }, spread over indented lines. No $type is written.
		/// </summary>
		public static string SerializeCSharp(object o, string newline, string indent, int level)
		{
			if(o == null) return "null";
			var sb = new StringBuilder();
			var t = o.GetType();
			if(o is Enum)
			{
				// Enums become member access, so the Splitscreen value of MapMode is written as
				// MapMode.Splitscreen.
				sb.AppendFormat("{0}.{1}", o.GetType().Name, o);
			}
			else if(o is string)
			{
				sb.AppendFormat("\"{0}\"", Escape((string)o));
			}
			else if(o is bool)
			{
				sb.Append((bool)o ? "true" : "false");
			}
			else if(o is int || o is float)
			{
				sb.AppendFormat(CultureInfo.InvariantCulture, o is float ? "{0}f" : "{0}", o);
			}
			else if(o is Array)
			{
				var comma = false;
				// Type.Name gives CLR names such as Int32, so int, string and bool element types
				// are swapped for their C# keywords.
				var elementType = o.GetType().GetElementType();
				var typeName = elementType.Name;
				if(elementType == typeof(int)) typeName = "int";
				if(elementType == typeof(string)) typeName = "string";
				if(elementType == typeof(bool)) typeName = "bool";
				sb.AppendFormat("new {0}[] {{", typeName);
				level++;
				sb.Append(newline);
				var j = level;
				while(j-- > 0) { sb.Append(indent); }
				foreach (var item in (o as Array))
				{
					if(comma) {
						sb.Append(", ");
						sb.Append(newline);
						j = level;
						while(j-- > 0) { sb.Append(indent); }
					}
					comma = true;
					sb.Append(SerializeCSharp(item, newline, indent, level));
				}
				level--;
				sb.Append("}");
			}
			else
			{
				sb.AppendFormat("new {0} {{", t.Name);
				level++;
				sb.Append(newline);
				var j = level;
				while(j-- > 0) { sb.Append(indent); }
				var comma = false;
				foreach (var fld in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if(comma) {
						sb.Append(",");
						sb.Append(newline);
						j = level;
						while(j-- > 0) { sb.Append(indent); }
					}
					comma = true;
					sb.AppendFormat("{0} = ", fld.Name);
					sb.Append(SerializeCSharp(fld.GetValue(o), newline, indent, level));
				}
				level--;
				sb.Append("}");
			}
			return sb.ToString();
		}

		// a string's text between quotes, as JSON and C# both read it back
		static string Escape(string s)
		{
			var sb = new StringBuilder();
			foreach(var c in s)
			{
				if(c == '"' || c == '\\') sb.Append('\\').Append(c);
				else if(c == '\n') sb.Append("\\n");
				else if(c == '\r') sb.Append("\\r");
				else if(c == '\t') sb.Append("\\t");
				else if(c < ' ') sb.AppendFormat("\\u{0:x4}", (int)c);
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}

	/// <summary>
	/// Integer holds a long, Unsigned a ulong and Number a float; the structural kinds carry no
	/// value.
	/// </summary>
	enum JsonTokenType
	{
		Null, Bool, Text, Number, Integer, Unsigned, GroupOpen, GroupClose, ArrayOpen, ArrayClose, Colon, ListSeparator
	}
	class JsonToken
	{
		public JsonTokenType type;
		public object value;
		public override string ToString() {
			if(value != null) return value.ToString();
			return type.ToString();
		}
	}

	/// <summary>
	/// Strings may use double or single quotes, and both , and ; count as list separators. Scanning
	/// stops at the first character no rule accepts and keeps the tokens read so far.
	/// </summary>
	class JsonTokenizer
	{
		private string json;
		List<JsonToken> tokens;

		const string listseparators = ",;";
		const string whitespace = " \t\r\n";
		const string quotes = "\"'";

		public JsonTokenizer(string json) {
			this.json = json;
		}
	    
		public JsonToken[] tokenize()
		{
			tokens = new List<JsonToken>();
			tokenize(0);
			return tokens.ToArray();
		}

		void tokenize(int pos)
		{
			// readText and readNumber add their own token and return the position after it, or 0
			// when nothing matches; found advances pos only when that value moved forward.
			while(pos < json.Length)
			{
				if(json[pos] == '{') {
					tokens.Add(new JsonToken { type = JsonTokenType.GroupOpen });
					pos++;
				} else if(json[pos] == '}') {
					tokens.Add(new JsonToken { type = JsonTokenType.GroupClose });
					pos++;
				} else if(json[pos] == '[') {
					tokens.Add(new JsonToken { type = JsonTokenType.ArrayOpen });
					pos++;
				} else if(json[pos] == ']') {
					tokens.Add(new JsonToken { type = JsonTokenType.ArrayClose });
					pos++;
				} else if(json[pos] == ':') {
					tokens.Add(new JsonToken { type = JsonTokenType.Colon });
					pos++;
				} else if(listseparators.IndexOf(json[pos]) >= 0) {
					tokens.Add(new JsonToken { type = JsonTokenType.ListSeparator });
					pos++;
				} else if(whitespace.IndexOf(json[pos]) >= 0) {
					pos++;
				} else if(found(ref pos, readText(pos))) {
					
				} else if(found(ref pos, readNumber(pos))) {
					
				} else if(json[pos] == '.' || (json[pos] >= '0' && json[pos] <= '9')) {
					// A digit or dot that readNumber rejected, such as a lone ".", ends scanning
					// here.
					break;
				} else if(pos + 4 <= json.Length && json.Substring(pos, 4).ToLower() == "null") {
					tokens.Add(new JsonToken { type = JsonTokenType.Null });
					pos += 4;
				} else if(pos + 4 <= json.Length && json.Substring(pos, 4).ToLower() == "true") {
					tokens.Add(new JsonToken { type = JsonTokenType.Bool, value = true });
					pos += 4;
				} else if(pos + 5 <= json.Length && json.Substring(pos, 5).ToLower() == "false") {
					tokens.Add(new JsonToken { type = JsonTokenType.Bool, value = false });
					pos += 5;
				} else {
					break;
				}
			}
		}

		bool found(ref int pos, int newpos) {
			if(newpos > pos) {
				pos = newpos;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads an optional leading minus, digits, one dot and one exponent with an optional sign.
		/// The loop runs up to pos == json.Length so that a number ending the input is still
		/// emitted. "42" gives Unsigned 42, "-42" gives Integer -42, "1.5" gives Number 1.5f, and
		/// "2e3" gives Number 2000f because an exponent forces the float path.
		/// </summary>
		int readNumber(int pos)
		{
			var sb = new StringBuilder();
			var hasDot = false;
			var hasSign = false;
			var hasExponent = false;
			while(pos <= json.Length) {
				if(pos < json.Length && json[pos] >= '0' && json[pos] <= '9') {
					sb.Append(json[pos++]);
				} else if(pos < json.Length && !hasDot && json[pos] == '.') {
					sb.Append(json[pos++]);
					hasDot = true;
				} else if(pos < json.Length && !hasSign && json[pos] == '-' && sb.Length == 0) {
					sb.Append(json[pos++]);
					hasSign = true;
				} else if(pos < json.Length && !hasExponent && sb.Length > 0 && (json[pos] == 'e' || json[pos] == 'E')) {
					sb.Append(json[pos++]);
					if(pos < json.Length && (json[pos] == '+' || json[pos] == '-')) sb.Append(json[pos++]);
					hasDot = hasExponent = true;
				} else {
					if(sb.Length > 0) {
						// Without a dot or exponent, a leading minus picks long and anything else
						// picks ulong, so non-negative integers stay exact up to ulong.MaxValue.
						if(!hasDot) {
							if(hasSign) {
								tokens.Add(new JsonToken { type = JsonTokenType.Integer, value = long.Parse(sb.ToString()) });
							} else {
								tokens.Add(new JsonToken { type = JsonTokenType.Unsigned, value = ulong.Parse(sb.ToString()) });
							}
						}
						else if(sb.Length > 1)
							tokens.Add(new JsonToken { type = JsonTokenType.Number, value = float.Parse(sb.ToString(), CultureInfo.InvariantCulture) });
						else return 0;
						return pos;
					}
					return 0;
				}
			}
			return 0;
		}
		
		int readText(int pos)
		{
			char quoteChar = json[pos];
			if(quotes.IndexOf(quoteChar) < 0) return 0;
			var sb = new StringBuilder();
			var ignore = false;
			pos++;
			while(pos < json.Length)
			{
				if(ignore)
				{
					switch(json[pos])
					{
						case 'r':
						sb.Append('\r');
						pos++;
						break;
						case 'n':
						sb.Append('\n');
						pos++;
						break;
						case 't':
						sb.Append('\t');
						pos++;
						break;
						case 'b':
						sb.Append('\b');
						pos++;
						break;
						case 'f':
						sb.Append('\f');
						pos++;
						break;
						case 'u':
						var n = Convert.ToInt32(json.Substring(pos + 1, 4), 16);
						sb.Append((char)n);
						pos += 5;
						break;
						default:
						sb.Append(json[pos]);
						pos++;
						break;
					}
					ignore = false;
				}
				else
				{
					if(json[pos] == quoteChar)
					{
						tokens.Add(new JsonToken{ type = JsonTokenType.Text, value = sb.ToString() });
						return pos + 1;
					}
					if(json[pos] == '\\')
					{
						ignore = true;
						pos++;
					}
					else
					{
						sb.Append(json[pos++]);
					}
				}
			}
			return 0;
		}
	}

	class JsonParser
	{
		JsonToken[] tokens;
		int pos;
		JsonTokenType[] valueTypes = new [] { 
			JsonTokenType.Null,
			JsonTokenType.Bool,
			JsonTokenType.Integer,
			JsonTokenType.Unsigned,
			JsonTokenType.Number,
			JsonTokenType.Text,
		};

		public JsonParser(JsonToken[] tokens) {
			this.tokens = tokens;
		}
	    
		public object parse()
		{
			return parseExpression();
		}
	    
		/// <summary>
		/// Arrays become object[] and objects become Dictionary&lt;string, object&gt;. Separators
		/// are skipped wherever they appear, so they are optional and may repeat: [1 2], [1,,2] and
		/// [1,2,] each give two items.
		/// </summary>
		object parseExpression()
		{
			if(pos >= tokens.Length) return null;
			
			if(tokens[pos].type == JsonTokenType.ArrayOpen)
			{
				var list = new List<object>();
				pos++;
				while(pos < tokens.Length)
				{
					if(tokens[pos].type == JsonTokenType.ArrayClose)
					{
						pos++;
						return list.ToArray();
					}
					else if(tokens[pos].type == JsonTokenType.ListSeparator)
					{
						pos++;
					}
					else
					{
						int cpos = pos;
						object expr = parseExpression();
						// Only movement of pos is checked, so a literal null still counts and
						// [null] gives a one-element array.
						if(pos > cpos) list.Add(expr);
						else return reportError("expected expression in array at index {0}", list.Count);
					}
				}
				return reportError("unexpected end of file in list at index {0}", list.Count);
			}
			else if(tokens[pos].type == JsonTokenType.GroupOpen)
			{
				var dict = new Dictionary<string, object>();
				pos++;
				while(pos < tokens.Length)
				{
					if(tokens[pos].type == JsonTokenType.GroupClose)
					{
						pos++;
						return dict;
					}
					if(tokens[pos].type == JsonTokenType.ListSeparator)
					{
						pos++;
					}
					else if(tokens[pos].type == JsonTokenType.Text)
					{
						int cpos = pos;
						var key = (string)tokens[pos].value;
						pos++;
						if(pos < tokens.Length && tokens[pos].type == JsonTokenType.Colon)
						{
							pos++;
							cpos = pos;
							object val = parseExpression();
							if(pos > cpos)
							{
								if(!dict.ContainsKey(key)) dict[key] = val;
								else return reportError("duplicate key {0} in dict", key);
							}
							else return reportError("expected expression in object as value for {0}", key);
						}
					}
					else
					{
						return reportError("expected key in object");
					}
				}
				return reportError("unexpected end of file in object");
			}
			else if(Array.IndexOf(valueTypes, tokens[pos].type) >= 0)
			{
				return tokens[pos++].value;
			}
			else
			{
				return reportError("expected expression");
			}
		}
	    
		/// <summary>
		/// Always throws, so no return reportError(...) actually returns; a message looks like
		/// "Parse error on token 3 (GroupClose): expected expression".
		/// </summary>
		object reportError(string format, params object[] args) {
			throw new Exception(String.Format("Parse error on token {0} ({1}): {2}", pos, pos < tokens.Length ? tokens[pos] : null, String.Format(format, args)));
		}
	}

	class ObjectMapperError
	{
		public Type expectedType;
		public object suppliedValue;
		public string message;
		public ObjectMapperError(object o, Type type, string format, params object[] args) {
			suppliedValue = o;
			expectedType = type;
			message = String.Format(format, args);
		}
	}
	/// <summary>
	/// A frame of the verbose path. ToString shows the target type name plus a scalar value, or a
	/// dictionary's string "name" entry, as in Int32:5.
	/// </summary>
	class ObjectMapperCall
	{
		public object o;
		public Type type;
		public override string ToString ()
		{
			var dict = o as Dictionary<string, object>;
			if(o is string || o is Enum || (o != null && o.GetType().IsPrimitive))
			{
				return String.Format("{0}:{1}", type.Name, o);
			}
			else if(dict != null && dict.ContainsKey("name") && (dict["name"] is string))
			{
				return String.Format("{0}:{1}", type.Name, dict["name"]);
			}
			else
			{
				return String.Format("{0}", type.Name);
			}
		}
	}

	/// <summary>
	/// Problems are appended to errors rather than thrown wherever the code checks for them,
	/// leaving that part unconverted or at its default.
	/// </summary>
	class ObjectMapper
	{
		public List<ObjectMapperError> errors = new List<ObjectMapperError>();
		public bool verbose;
		Stack<ObjectMapperCall> callStack = new Stack<ObjectMapperCall>();

		public object toType(object o, Type type)
		{
			object res;
			// Stack.ToArray lists the newest frame first, so walking it backwards prints the root
			// first, as in /Outer/Inner[]/Int32:3.
			if(verbose) {
				callStack.Push(new ObjectMapperCall { o = o, type = type });
				var mappingCallstack = callStack.ToArray();
				var sb = new StringBuilder();
				var j = mappingCallstack.Length;
				while(j-- > 0) {
					sb.Append("/");
					sb.Append(mappingCallstack[j].ToString());
				}
				Debug.Log(sb.ToString());
			}
			res = o;
			var dict = o as Dictionary<string, object>;
			var objects = o as object[];
			// Names match exactly and case-sensitively. GetNames and GetValues share the same
			// order, so the name's index selects its value. A number or an unknown name records an
			// error and keeps the raw value.
			if(type.IsEnum)
			{
				var names = Enum.GetNames(type);
				var index =  Array.IndexOf(names, o);
				if(index < 0)
				{
					errors.Add(new ObjectMapperError(o, type, "{0} is not a valid value of enum", o));
				}
				else
				{
					res = Enum.GetValues(type).GetValue(index);
				}
			}
			else if(dict != null)
			{
				// Only classes and structs accept a dictionary. This early return pops the verbose
				// frame itself because it skips the pop at the end.
				if(type.IsArray || type == typeof(string) || !type.IsClass && (type.IsPrimitive || !type.IsValueType))
				{
					errors.Add(new ObjectMapperError(o, type, "Received unexpected Dictionary"));
					if(verbose) callStack.Pop();
					return res;
				}
				else if(dict.ContainsKey("$type"))
				{
					// $type replaces the expected type only when it names that type or a subclass;
					// otherwise an error is recorded and the expected type stays.
					var explicitType = Type.GetType((string)dict["$type"]);
					if(explicitType == null)
					{
						errors.Add(new ObjectMapperError(o, type, "Specified type {0} not found", dict["$type"]));
					}
					else if(explicitType != type && !explicitType.IsSubclassOf(type))
					{
						errors.Add(new ObjectMapperError(o, type, "Specified type {0} cannot be mapped to expected type {1}. Ignoring $type.", dict["$type"], type));
					}
					else
					{
						type = Type.GetType((string)dict["$type"]);
					}
				}
				// Needs a public parameterless constructor. Keys matching no public field or
				// property are ignored, and a null value leaves that field as constructed.
				var instance = Activator.CreateInstance(type);
				foreach (var fld in type.GetFields())
				{
					if(dict.ContainsKey(fld.Name))
					{
						var exprValue = dict[fld.Name];
						if(exprValue != null)
						{
							// Scalars usually already match because toType's last branch converts
							// them, so an unsigned 5 for an int field becomes Int32 5. A mismatch
							// is recorded and the set is still attempted.
							var mappedObject = toType(exprValue, fld.FieldType);
							if(mappedObject.GetType() == fld.FieldType)
							{
								fld.SetValue(instance, mappedObject);
							}
							else if(fld.FieldType.IsAssignableFrom(mappedObject.GetType()))
							{
								fld.SetValue(instance, mappedObject);
							}
							else if(fld.FieldType == typeof(string))
							{
								fld.SetValue(instance, mappedObject.ToString());
							}
							else
							{
								errors.Add(new ObjectMapperError(o, type, "Value was mapped to {0} when {1} was intended", mappedObject.GetType(), fld.FieldType));
								try
								{
									// a mismatch is expected. e.g. mappedObject Type='Empty' and fld.Type='System.String'
									// in case of numeric types there's auto conversion possible if supported.
									fld.SetValue(instance, mappedObject);
								}
								catch(Exception e)
								{
									errors.Add(new ObjectMapperError(o, type, "{0} cannot be set", mappedObject));
								}
							}
						}
					}
				}
				foreach (var prop in type.GetProperties())
				{
					if(dict.ContainsKey(prop.Name))
					{
						var exprValue = dict[prop.Name];
						// A read-only property, or null for a value-type property, is recorded as
						// an error instead of being set.
						if(!prop.CanWrite || (exprValue == null && prop.PropertyType.IsValueType))
						{
							errors.Add(new ObjectMapperError(o, type, "{0} cannot be set", prop.Name));
						}
						else
						{
							var mappedObject = toType(exprValue, prop.PropertyType);
							prop.SetValue(instance, mappedObject, null);
						}
					}
				}
				res = instance;
			}
			else if(objects != null)
			{
				if(!type.IsArray)
				{
					errors.Add(new ObjectMapperError(o, type, "Received unexpected Array", o.GetType().FullName, type.FullName));
				}
				else
				{
					var elementType = type.GetElementType();
					var arr = Array.CreateInstance(elementType, objects.Length);
					for(int j = 0; j < objects.Length; j++)
					{
						var item = toType(objects[j], elementType);
						// A failed SetValue is ignored and leaves that slot at its default, such
						// as 0 in an int[].
						try
						{
							arr.SetValue(item, j);
						}
						catch(Exception e) {}
					}
					res = arr;
				}
			}
			else
			{
				// Scalars go through Convert.ChangeType, which turns the parser's ulong, long and
				// float into the target type, so 3UL becomes a double 3.0.
				res = Convert.ChangeType(res, type);
			}
			if(verbose) callStack.Pop();
			return res;
		}
	}
}
