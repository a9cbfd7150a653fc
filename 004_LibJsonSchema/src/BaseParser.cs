/*
 * Turns a flat stream of LitJson tokens into a tree of JsonObjectCache nodes, then hands the
 * outermost object to the subclass's Parse(JsonObjectCache) once that object closes. Each token
 * passes through BeginObject, then ParseObject, then EndObject. Open objects sit on objectStack.
 * The current property key and its value collector are saved on stateStack when an object opens
 * and restored when it closes, so they survive nested objects. Tokens that arrive before the first
 * ObjectStart are dropped.
 */
using System.Collections.Generic;
using LitJson;
using LibJsonSchema.Cache;

namespace LibJsonSchema
{
    public abstract class BaseParser : IJsonParser
    {
        /// <summary>
        /// Open objects, innermost on top; an empty stack means no root object is being read.
        /// </summary>
        private Stack<JsonObjectCache> objectStack;
        private JsonKeyValueCache keyValueObject;
        private string key;
        /// <summary>
        /// Key and collector of each enclosing object, pushed and popped in step with objectStack.
        /// </summary>
        private Stack<KeyValuePair<string, JsonKeyValueCache>> stateStack;

        public BaseParser()
        {
            objectStack = new Stack<JsonObjectCache>();
            stateStack = new Stack<KeyValuePair<string, JsonKeyValueCache>>();
        }

        public abstract void Parse(JsonObjectCache rootObject);

        public void Parse(JsonToken token, object value)
        {
            BeginObject(token, value);
            // This check drops tokens seen outside a root object, so ParseObject never calls Peek
            // on an empty stack.
            if (objectStack.Count > 0)
            {
                ParseObject(token, value);
                EndObject(token, value);
            }
        }

        private void ParseObject(JsonToken token, object value)
        {
            if (token == JsonToken.PropertyName && value != null)
            {
                // A new key resets the collector, so the next value tokens start a fresh entry and
                // a repeated key yields a second entry.
                key = (string)value;
                keyValueObject = null;
                return;
            }

            switch (token)
            {
                case JsonToken.ObjectStart: break;

                case JsonToken.ObjectEnd: break;

                // Each non-object token (array brackets, strings, numbers, booleans, null) goes to
                // one collector per property, so ["str", 1, 32] becomes five tokens under one key.
                default:
                    JsonObjectCache currentObject = objectStack.Peek();
                    if (keyValueObject == null)
                    {
                        keyValueObject = new JsonKeyValueCache(key);
                        currentObject.Add(keyValueObject);
                    }
                    keyValueObject.value.Add(token, value);
                    break;
            }
        }
 
        private void BeginObject(JsonToken token, object value)
        {
            if (token == JsonToken.ObjectStart)
            {
                JsonObjectCache newObject = new JsonObjectCache();
                // A nested object is attached to its parent under the current key; the root has no
                // parent and is not attached.
                if (objectStack.Count > 0 && key != null)
                {
                    objectStack.Peek().Add(new JsonKeyObjectCache(key, newObject));
                }

                // Saving key and collector lets later tokens of the same property, after the
                // nested object closes, keep appending to the same collector.
                stateStack.Push(new KeyValuePair<string, JsonKeyValueCache>(key, keyValueObject));
                objectStack.Push(newObject);
            }
        }

        private void EndObject(JsonToken token, object value)
        {
            if (objectStack.Count > 0 && token == JsonToken.ObjectEnd)
            {
                JsonObjectCache popObject = objectStack.Pop();
                KeyValuePair<string, JsonKeyValueCache> saved = stateStack.Pop();
                key = saved.Key;
                keyValueObject = saved.Value;
                // Only the close of the outermost object triggers the subclass parse.
                if (objectStack.Count == 0 && popObject != null)
                {
                    Parse(popObject);
                }
            }
        }
    }
}
