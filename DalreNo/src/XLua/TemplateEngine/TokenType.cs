/*
 * Kinds of template tokens: code blocks, evaluated expressions and literal text.
 */
using XLua;


namespace XLua.TemplateEngine {
	public enum TokenType : int {
		Code,
		Eval,
		Text,
	}
}
