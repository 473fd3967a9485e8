/*
 * Pairs a user string with a data string as an operation result.
 */
namespace Elremex.Browser.Common.JsEvent.Model {
	internal class OperationResult
    {
        public string user { get; set; }
        public string data { get; set; }
    }
}
