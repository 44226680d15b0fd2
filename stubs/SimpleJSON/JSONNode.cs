// Stand-in for SimpleJSON's JSONNode: read-only access to a parsed value by key or position.
// A missing key or position reads as an empty node: AsInt 0, AsFloat 0, AsBool false, string null, Count 0.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JsonElement _element;
        private readonly bool _exists;

        public JSONNode()
        {
        }

        public JSONNode(JsonElement element)
        {
            _element = element;
            _exists = true;
        }

        /// <summary>
        /// This indexer is read-only, unlike SimpleJSON's, which can also set values. A missing key
        /// gives a new empty node that compares unequal to null, whereas SimpleJSON's placeholder
        /// for a missing key compares equal to null.
        /// </summary>
        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement value;
                if (_exists && _element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(aKey, out value))
                {
                    return new JSONNode(value);
                }
                return new JSONNode();
            }
        }

        // An array by index; an object by the position of its members.
        public JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex >= 0 && aIndex < Count)
                {
                    if (_element.ValueKind == JsonValueKind.Array)
                    {
                        return new JSONNode(_element[aIndex]);
                    }
                    int i = 0;
                    foreach (JsonProperty property in _element.EnumerateObject())
                    {
                        if (i == aIndex)
                        {
                            return new JSONNode(property.Value);
                        }
                        i++;
                    }
                }
                return new JSONNode();
            }
        }

        public int Count
        {
            get
            {
                if (!_exists)
                {
                    return 0;
                }
                if (_element.ValueKind == JsonValueKind.Array)
                {
                    return _element.GetArrayLength();
                }
                if (_element.ValueKind == JsonValueKind.Object)
                {
                    int count = 0;
                    foreach (JsonProperty property in _element.EnumerateObject())
                    {
                        count++;
                    }
                    return count;
                }
                return 0;
            }
        }

        // The value as text: a string as is, a number or bool as written; null when missing, an object or an array.
        private string Value
        {
            get
            {
                if (!_exists)
                {
                    return null;
                }
                switch (_element.ValueKind)
                {
                    case JsonValueKind.String:
                        return _element.GetString();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                        return _element.GetRawText();
                    default:
                        return null;
                }
            }
        }

        private double AsDouble
        {
            get
            {
                double result;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
                return 0;
            }
        }

        public int AsInt
        {
            get { return (int)AsDouble; }
        }

        public float AsFloat
        {
            get { return (float)AsDouble; }
        }

        /// <summary>
        /// Only JSON true, or a string that parses as true, gives true here; SimpleJSON also counts
        /// any other non-empty value, such as the number 1, as true.
        /// </summary>
        public bool AsBool
        {
            get
            {
                if (!_exists)
                {
                    return false;
                }
                if (_element.ValueKind == JsonValueKind.True)
                {
                    return true;
                }
                if (_element.ValueKind == JsonValueKind.String)
                {
                    bool result;
                    return bool.TryParse(_element.GetString(), out result) && result;
                }
                return false;
            }
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }
    }
}
