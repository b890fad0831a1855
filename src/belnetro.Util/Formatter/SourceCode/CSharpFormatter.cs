/*
 * Converts C# source to classed HTML. The text is parsed and compiled against the core library to
 * obtain a semantic model. A syntax walker then replays every token and trivia in source order
 * through a callback. The callback encodes the text and wraps keywords, type names, string and
 * character literals, comments, disabled text and region directives in spans. Type names are
 * classified from resolved symbols first and, where that gives no answer, from a fixed list of
 * syntactic positions.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;



namespace belnetro.Util.Formatter.SourceCode
{
    using Microsoft.CodeAnalysis.CSharp;
    using Microsoft.CodeAnalysis.CSharp.Syntax;
    using Microsoft.CodeAnalysis;

    class CSharpFormatter : CodeFormatter
    {


        public override StringBuilder Format(string input, bool quotedIdentifiers, bool htmlBased)
        {
            // Only the divCsCode container is added here. The quotedIdentifiers and htmlBased
            // flags are not read anywhere in this class.
            StringBuilder _sb= FormatNow(input, quotedIdentifiers, htmlBased);


            return new StringBuilder("<div class=\"divCsCode\" ><code>" + _sb.ToString() + "</code></div>");
        }
        private StringBuilder FormatNow(string input, bool quotedIdentifiers, bool htmlBased)
        {

            // Parsing does not throw on malformed code; it returns a tree containing error nodes,
            // and that tree is still walked.
            var tree = CSharpSyntaxTree.ParseText(input);
            // The only reference is the assembly that holds object. Types from other assemblies
            // therefore resolve to no symbol or to an error type, and their identifiers fall to
            // the positional rules in HandleSpecialCaseIdentifiers.
            var model = CSharpCompilation.Create("CSharpToHtmlSyntaxHighlighterCompilation", syntaxTrees: new[] { tree }, references: new[] { MetadataReference.CreateFromFile(typeof(object).Assembly.Location) }).GetSemanticModel(tree);


            var walker = new SyntaxWalkerEx();


            StringBuilder htmlBuilder = new StringBuilder();

            // The callback runs once per token and once per trivia, in source order, so appending
            // straight to htmlBuilder rebuilds the whole text.
            walker.DoVisit(tree.GetRoot(), model, (tk, text)
                =>
            {

                string rawText = text;
                // Span text is encoded first and then gets its line breaks and tabs replaced, so
                // the inserted "<br />" and "&nbsp;" are real markup inside spans.
                text = HttpUtility.HtmlEncode(text).Replace("\r\n", "<br />").Replace("\t", "&nbsp;&nbsp;");
                // Every TokenType member has a case, so each callback appends exactly once.
                switch (tk)
                {
                    // Undefined text is encoded but gets no span, so plain names, punctuation,
                    // numbers and whitespace stay unstyled. Only CRLF pairs become line breaks; a
                    // bare newline and ordinary spaces pass through unchanged.
                    case TokenType.Undefined:
                        htmlBuilder.Append(HttpUtility.HtmlEncode(rawText).Replace("\r\n", "<br />").Replace("\t", "&nbsp;&nbsp;")); break;
                    case TokenType.Keyword:
                    case TokenType.Identifier:
                    case TokenType.StringLiteral:
                    case TokenType.CharacterLiteral:
                    case TokenType.DisabledText:
                    case TokenType.Comment:
                    case TokenType.Region:
                        // The class name comes from the enum member's name. For example,
                        // TokenType.StringLiteral yields "CsStringLiteral".
                        htmlBuilder.Append("<span class=\"Cs" + tk + "\">" + text + "</span>"); break;


                }



            });


            return htmlBuilder;
        }

        public override string[] GetTokens()
        {
            // No token list exists for C#, so this call always throws.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Member names double as CSS class suffixes in FormatNow, so renaming one changes the
        /// class a stylesheet must target.
        /// </summary>
        enum TokenType
        {


            Undefined, Keyword, Identifier, StringLiteral, CharacterLiteral, DisabledText, Comment, Region

        }

        /// <summary>
        /// Produces no output itself: it classifies each token and trivia and forwards its text to
        /// the delegate set in DoVisit.
        /// </summary>
        class SyntaxWalkerEx
            : Microsoft.CodeAnalysis.CSharp.CSharpSyntaxWalker
        {

            SemanticModel semanticModel;
            Action<TokenType, string> writeDelegate;
            /// <summary>
            /// Use this instead of Visit, because the model and delegate fields are null until they
            /// are set here.
            /// </summary>
            internal void DoVisit(SyntaxNode node, SemanticModel semanticModel, Action<TokenType, string> writeDelegate)
            {
                this.semanticModel = semanticModel;
                this.writeDelegate = writeDelegate;
                Visit(node);

            }

            StringBuilder sb = new StringBuilder();
            /// <summary>
            /// The base token visit is not called. Instead, leading trivia, the token text and
            /// trailing trivia are emitted explicitly in that order, so the output keeps source
            /// order.
            /// </summary>
            public override void VisitToken(SyntaxToken token)
            {
                base.VisitLeadingTrivia(token);
                bool bProcessed = false;

                // The keyword test relies on SyntaxFacts. Because var is lexed as an identifier,
                // it is matched by value text, which also catches a verbatim @var.
                if (SyntaxFacts.IsKeywordKind(token.Kind()) || token.ValueText == "var")
                {
                    // ToString gives the token text without its trivia, which is emitted
                    // separately, so no text is written twice.
                    writeDelegate.Invoke(TokenType.Keyword, token.ToString());
                    bProcessed = true;
                }


                else
                {

                    sb.Append(token.Kind() + " : " + token.ValueText + " : " + token.ToFullString() + Environment.NewLine);


                    switch (token.Kind())
                    {
                        // Regular and verbatim strings share this kind. Interpolated strings and
                        // numbers have other kinds and end up Undefined.
                        case SyntaxKind.StringLiteralToken:
                            writeDelegate.Invoke(TokenType.StringLiteral, token.ToString());
                            bProcessed = true;

                            break;
                        case SyntaxKind.CharacterLiteralToken:
                            writeDelegate.Invoke(TokenType.CharacterLiteral, token.ToString());

                            bProcessed = true;
                            break;

                        case SyntaxKind.IdentifierToken:



                            // Covers IdentifierName and GenericName tokens. A resolved type
                            // becomes an Identifier span, while variables, properties, parameters
                            // and namespaces stay plain. Methods, events and unresolved names
                            // leave bProcessed false.
                            if (token.Parent is SimpleNameSyntax)
                            {

                                SimpleNameSyntax simpleName = (SimpleNameSyntax)token.Parent;
                                var symbInfo = semanticModel.GetSymbolInfo(simpleName);

                                // Symbol is null when resolution fails or yields only candidates.
                                if (symbInfo.Symbol != null && symbInfo.Symbol.Kind != SymbolKind.ErrorType)
                                    switch (symbInfo.Symbol.Kind)
                                    {
                                        case SymbolKind.NamedType:
                                            writeDelegate.Invoke(TokenType.Identifier, token.ToString()); bProcessed = true; break;
                                        case SymbolKind.Field:
                                        case SymbolKind.Local:
                                        case SymbolKind.Namespace:
                                        case SymbolKind.Parameter:
                                        case SymbolKind.Property:
                                            writeDelegate.Invoke(TokenType.Undefined, token.ToString()); bProcessed = true; break;
                                    }

                            }
                            else if (token.Parent is TypeDeclarationSyntax)
                            {
                                // Names class, struct and interface declarations. Enum
                                // declarations are not TypeDeclarationSyntax, so they are matched
                                // by the positional rules instead.
                                TypeDeclarationSyntax type = (TypeDeclarationSyntax)token.Parent;
                                var symbol = semanticModel.GetDeclaredSymbol(type);
                                if (symbol != null && symbol.Kind != SymbolKind.ErrorType)
                                    switch (symbol.Kind)
                                    {
                                        case SymbolKind.NamedType: writeDelegate.Invoke(TokenType.Identifier,
                                            token.ToString());
                                            bProcessed = true; break;

                                    }
                            }



                            break;

                    }
                }


                // Any token not yet emitted is written exactly once by the fallback.
                if (!bProcessed)
                    HandleSpecialCaseIdentifiers(token);



                base.VisitTrailingTrivia(token);
            }
            /// <summary>
            /// Decides from syntax alone whether an unclassified identifier stands where a type
            /// name would, and otherwise writes it plain.
            /// </summary>
            private void HandleSpecialCaseIdentifiers(SyntaxToken token)
            {
                switch (token.Kind())
                {
                    case SyntaxKind.IdentifierToken:

                        // Examples: in "foreach (Foo x in items)", Foo is followed by x and
                        // matches, while items is followed by ")" and does not. In "case
                        // Color.Red:", Color matches and Red, which follows a dot, does not. In
                        // "Foo Bar()", the return type matches, but the method name is a direct
                        // token of the declaration and does not. In member access, "list.Add" is
                        // skipped because of its lowercase first letter.
                        if (

                    (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.Parameter)
                    || (token.Parent.Kind() == SyntaxKind.EnumDeclaration)
                    || (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.Attribute)
                    || (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.CatchDeclaration)
                    || (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.ObjectCreationExpression)
                    || (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.ForEachStatement
                   && token.GetNextToken().Kind() != SyntaxKind.CloseParenToken)
                    || (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Parent.Kind() == SyntaxKind.CaseSwitchLabel
                    && token.GetPreviousToken().Kind() != SyntaxKind.DotToken)
                    || (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.MethodDeclaration)
                    || (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.CastExpression)
                    || (token.Parent.Kind() == SyntaxKind.GenericName && token.Parent.Parent.Kind() == SyntaxKind.VariableDeclaration)
                    || (token.Parent.Kind() == SyntaxKind.GenericName && token.Parent.Parent.Kind() == SyntaxKind.ObjectCreationExpression)
                    || (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.SimpleBaseType)
                  || (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Parent.Parent.Kind() == SyntaxKind.TypeOfExpression)
                    || (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.VariableDeclaration)
                    || (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.TypeArgumentList)
                    || (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.SimpleMemberAccessExpression
                  && token.Parent.Parent.Parent.Kind() == SyntaxKind.Argument
                  && !(token.GetPreviousToken().Kind() == SyntaxKind.DotToken || char.IsLower(token.ToString()[0])))

                      || (token.Parent.Kind() == SyntaxKind.IdentifierName && token.Parent.Parent.Kind() == SyntaxKind.SimpleMemberAccessExpression
                  && !(token.GetPreviousToken().Kind() == SyntaxKind.DotToken || char.IsLower(token.ToString()[0])))
                    )
                        {

                            writeDelegate.Invoke(TokenType.Identifier, token.ToString());
                            return;
                        }
                        else
                        {
                            writeDelegate.Invoke(TokenType.Undefined, token.ToString());
                        }
                        break;
                    // Punctuation, operators, numbers and other non-identifier tokens reaching
                    // here go out unstyled.
                    default:
                        writeDelegate.Invoke(TokenType.Undefined, token.ToString());
                        break;
                }
            }
            public override void VisitTrivia(SyntaxTrivia trivia)
            {

                // Comments, disabled #if text and region lines keep their full text, including
                // their markers. Whitespace, line ends and other directives are written as
                // Undefined.
                switch (trivia.Kind())
                {

                    case SyntaxKind.SingleLineCommentTrivia:
                    case SyntaxKind.MultiLineCommentTrivia:
                        writeDelegate.Invoke(TokenType.Comment, trivia.ToFullString());
                        break;
                    case SyntaxKind.DisabledTextTrivia:
                        writeDelegate.Invoke(TokenType.DisabledText, trivia.ToFullString());
                        break;
                    case SyntaxKind.DocumentationCommentExteriorTrivia:
                        writeDelegate.Invoke(TokenType.Comment, trivia.ToFullString());
                        break;
                    case SyntaxKind.RegionDirectiveTrivia:
                    case SyntaxKind.EndRegionDirectiveTrivia:
                        writeDelegate.Invoke(TokenType.Region, trivia.ToFullString());
                        break;
                    default:
                        writeDelegate.Invoke(TokenType.Undefined, trivia.ToFullString());
                        break;
                }
                base.VisitTrivia(trivia);
            }
            /// <summary>
            /// Trivia depth, not StructuredTrivia, keeps the base walker out of structured trivia.
            /// </summary>
            public SyntaxWalkerEx() : base(SyntaxWalkerDepth.Trivia) { }
        }
    }
}
