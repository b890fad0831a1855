/*
 * Turns Visual Basic source text into highlighted HTML. FormatNow parses the text, builds a
 * one-file compilation to get a semantic model, and walks every token and trivia piece in source
 * order. The walker classifies each piece as a TokenType and hands it to a delegate, which
 * HTML-encodes it and wraps it in a span whose class is "VB" plus the type name. DoVisit must
 * store the semantic model and the delegate before the walk starts, because the visit methods read
 * both. Format then wraps the fragment in a div.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.VisualBasic;
using Microsoft.CodeAnalysis.VisualBasic.Syntax;
using System;
using System.Linq;
using System.Text;

namespace belnetro.Util.Formatter.SourceCode
{
    internal class VisualBasicFormatter : CodeFormatter
    {
        public override StringBuilder Format(string input, bool quotedIdentifiers, bool htmlBased)
        {
            StringBuilder sb = FormatNow(input, quotedIdentifiers, htmlBased);

            // The fragment goes inside a div with class divVBCode and a code element, so page
            // styles can target the VB spans within it.
            return new StringBuilder("<div class=\"divVBCode\" ><code>" + sb.ToString() + "</code></div>");
        }



        private StringBuilder FormatNow(string input, bool quotedIdentifiers, bool htmlBased)
        {
            SyntaxTree tree = VisualBasicSyntaxTree.ParseText(input);

            // Only the assembly that defines System.Object is referenced, so names from other
            // libraries get no bound symbol and fall through to the syntax-position rules in
            // HandleSpecialCaseIdentifiers.
            SemanticModel semanticModel = VisualBasicCompilation.Create(
                  "VisualBasicToHtmlSyntaxHighlighterCompilation",
                  new[] { tree },
                  new MetadataReference[] {
                      MetadataReference.CreateFromFile(typeof(object).Assembly.Location)
                  }).GetSemanticModel(tree);
            SyntaxWalkerEx syntaxWalkerEx = new SyntaxWalkerEx();
            var htmlBuilder = new StringBuilder();
            // The walk reports leading trivia, the token itself, then trailing trivia, so
            // appending every piece in call order rebuilds the whole source, whitespace included.
            syntaxWalkerEx.DoVisit(tree.GetRoot(), semanticModel, (tk, text) =>
                {
                    // All text is HTML-encoded first and only then given markup. A CRLF becomes
                    // a line break and a tab becomes two non-breaking spaces. For example, "a\tb"
                    // becomes "a&nbsp;&nbsp;b".
                    string encodedText = System.Web.HttpUtility.HtmlEncode(text).Replace("\r\n", "<br />").Replace("\t", "&nbsp;&nbsp;");
                    // The class name comes from the enum name, so a keyword such as Dim becomes
                    // <span class="VBKeyword">Dim</span>, while Undefined text is appended with no
                    // span.
                    switch (tk)
                    {
                        case TokenType.Undefined:
                            htmlBuilder.Append(encodedText);
                            break;
                        case TokenType.Keyword:
                        case TokenType.Identifier:
                        case TokenType.StringLiteral:
                        case TokenType.CharacterLiteral:
                        case TokenType.DisabledText:
                        case TokenType.Comment:
                        case TokenType.Region:
                            htmlBuilder.Append("<span class=\"VB" + tk + "\">" + encodedText + "</span>");
                            break;
                    }
                });


            return htmlBuilder;
        }



        public override string[] GetTokens()
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Holds its semantic model and output delegate in fields, which DoVisit sets for each
        /// walk.
        /// </summary>
        private class SyntaxWalkerEx : VisualBasicSyntaxWalker
        {
            SemanticModel semanticModel;
            Action<TokenType, string> writeDelegate;

            /// <summary>
            /// Trivia depth makes the walker call VisitTrivia; at a shallower depth, whitespace and
            /// comments would never reach the delegate and would drop out of the output.
            /// </summary>
            public SyntaxWalkerEx() : base(SyntaxWalkerDepth.Trivia)
            {
            }

            internal void DoVisit(SyntaxNode node, SemanticModel semanticModel, Action<TokenType, string> writeDelegate)
            {
                this.semanticModel = semanticModel;
                this.writeDelegate = writeDelegate;
                this.Visit(node);
            }

            StringBuilder sb = new StringBuilder();
            /// <summary>
            /// Every token is written exactly once: either one branch below sets handled, or
            /// HandleSpecialCaseIdentifiers writes it, since each of its branches calls the
            /// delegate.
            /// </summary>
            public override void VisitToken(SyntaxToken token)
            {
                base.VisitLeadingTrivia(token);
                bool handled = false;

                // Matches on the kind's name, so any kind such as DimKeyword or IfKeyword is
                // styled as a keyword, whatever the context.
                if (token.Kind().ToString().Contains("Keyword"))
                {
                    writeDelegate(TokenType.Keyword, token.ToString());
                    handled = true;
                }
                else
                {
                    sb.Append(token.Kind().ToString() + " : " + token.ValueText + " : " + token.ToFullString() + Environment.NewLine);
                    switch (token.Kind())
                    {
                        case SyntaxKind.StringLiteralToken:
                            writeDelegate(TokenType.StringLiteral, token.ToString());
                            handled = true;
                            break;

                        case SyntaxKind.CharacterLiteralToken:
                            writeDelegate(TokenType.CharacterLiteral, token.ToString());
                            handled = true;
                            break;

                        case SyntaxKind.IdentifierToken:
                            // Uses the bound symbol where one exists: a named type gets the
                            // Identifier style and a field, local, namespace, parameter or
                            // property stays plain. Other symbol kinds, such as methods, leave
                            // handled false and go to the position rules.
                            if (token.Parent is SimpleNameSyntax)
                            {
                                SimpleNameSyntax tokenParent = (SimpleNameSyntax)token.Parent;
                                var symbolInfo = semanticModel.GetSymbolInfo(tokenParent);
                                if (symbolInfo.Symbol != null && symbolInfo.Symbol.Kind != SymbolKind.ErrorType)
                                {
                                    switch (symbolInfo.Symbol.Kind)
                                    {
                                        case SymbolKind.NamedType:
                                            writeDelegate(TokenType.Identifier, token.ToString());
                                            handled = true;
                                            break;

                                        case SymbolKind.Field:
                                        case SymbolKind.Local:
                                        case SymbolKind.Namespace:
                                        case SymbolKind.Parameter:
                                        case SymbolKind.Property:
                                            writeDelegate(TokenType.Undefined, token.ToString());
                                            handled = true;
                                            break;
                                    }
                                }
                            }
                            else if (token.Parent is ClassStatementSyntax)
                            {
                                ClassStatementSyntax tokenParent = (ClassStatementSyntax)token.Parent;
                                var symbol = semanticModel.GetDeclaredSymbol(tokenParent);
                                if (symbol != null && symbol.Kind != SymbolKind.ErrorType)
                                {
                                    switch (symbol.Kind)
                                    {
                                        case SymbolKind.NamedType:
                                            writeDelegate(TokenType.Identifier, token.ToString());
                                            handled = true;
                                            break;
                                    }
                                }
                            }
                            break;
                    }
                }
                if (!handled)
                    HandleSpecialCaseIdentifiers(token);

                base.VisitTrailingTrivia(token);
            }

            /// <summary>
            /// Guesses from syntax position alone whether an unbound identifier names a type.
            /// </summary>
            private void HandleSpecialCaseIdentifiers(SyntaxToken token)
            {
                switch (token.Kind())
                {
                    case SyntaxKind.IdentifierToken:
                        // Counts as a type name when the identifier follows As, New without a
                        // following parenthesis, GetType, Inherits, Implements, CType, DirectCast
                        // or TryCast, when it sits in a type argument list, when it follows a dot,
                        // or when it is part of a generic name. In an argument list, it counts
                        // only if it does not follow a dot and its first character is not
                        // lowercase. For example, Bar in Foo(Bar) gets the Identifier style, while
                        // bar in Foo(bar) stays plain.
                        bool isTypeName =
                            (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.ImplementsClause) ||
                            (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.AsNewClause) ||
                            (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.SimpleAsClause) ||
                            (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.GetTypeExpression) ||
                            (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.ObjectCreationExpression && token.GetNextToken().Kind() != SyntaxKind.OpenParenToken) ||
                            (token.Parent.Kind() == SyntaxKind.IdentifierName && token.GetPreviousToken().Kind() == SyntaxKind.DotToken) ||
                            (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.InheritsStatement || token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.ImplementsStatement || token.Parent.Kind() == SyntaxKind.GenericName) ||
                            (token.Parent.Kind() == SyntaxKind.GenericName && token.Parent.Parent.Kind() == SyntaxKind.GetTypeExpression) ||
                            (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.CTypeExpression || token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.DirectCastExpression || token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.TryCastExpression) ||
                            (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.TypeArgumentList) ||
                            (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.ArgumentList && token.Parent.Parent.Parent.Kind() == SyntaxKind.ImplementsClause && !(token.GetPreviousToken().Kind() == SyntaxKind.DotToken || Char.IsLower(token.ToString()[0]))) ||
                            (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.ArgumentList && !(token.GetPreviousToken().Kind() == SyntaxKind.DotToken || Char.IsLower(token.ToString()[0])));
                        if (isTypeName)
                            writeDelegate(TokenType.Identifier, token.ToString());
                        else
                        {
                            writeDelegate(TokenType.Undefined, token.ToString());
                        }
                        break;
                    default:
                        writeDelegate(TokenType.Undefined, token.ToString());
                        break;
                }
            } // /HandleSpecialCaseIdentifiers()


            /// <summary>
            /// Comments, documentation comments, text excluded by conditional directives, and
            /// #Region or #End Region lines get their own styles. Whitespace, line ends and other
            /// directives are written as plain text.
            /// </summary>
            public override void VisitTrivia(SyntaxTrivia trivia)
            {
                switch (trivia.Kind())
                {
                    case SyntaxKind.CommentTrivia:
                        writeDelegate(TokenType.Comment, trivia.ToFullString());
                        break;
                    case SyntaxKind.DocumentationCommentTrivia:
                        writeDelegate(TokenType.Comment, trivia.ToFullString());
                        break;
                    case SyntaxKind.DisabledTextTrivia:
                        writeDelegate(TokenType.DisabledText, trivia.ToFullString());
                        break;
                    case SyntaxKind.RegionDirectiveTrivia:
                    case SyntaxKind.EndRegionDirectiveTrivia:
                        writeDelegate(TokenType.Region, trivia.ToFullString());
                        break;
                    default:
                        writeDelegate(TokenType.Undefined, trivia.ToFullString());
                        break;
                }
                // At Trivia depth the base call does not descend into a directive's structure, so
                // a region line's tokens are not written a second time.
                base.VisitTrivia(trivia);
            }
        }

        /// <summary>
        /// Each name becomes the suffix of a CSS class such as VBComment; Undefined marks text that
        /// is written without a span.
        /// </summary>
        private enum TokenType
        {
            Undefined = 0,
            Keyword,
            Identifier,
            StringLiteral,
            CharacterLiteral,
            DisabledText,
            Comment,
            Region,
        }
    }
}
