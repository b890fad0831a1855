/*
 * Turns source text into an HTML fragment of coloured spans by parsing it with Roslyn's C# parser
 * and walking its tokens and trivia in source order. FormatNow hands a nested walker a callback
 * that HTML-encodes each piece of text and wraps it in a span whose class comes from its
 * TokenType, and Format puts the finished fragment in a div and code element. The walker keeps the
 * callback in a field, so DoVisit must store it before the walk starts. Tokens are classified in
 * VisitToken, and comments, disabled text and region directives in VisitTrivia.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;

namespace belnetro.Util.Formatter.SourceCode
{
    using Microsoft.CodeAnalysis.CSharp;
    using Microsoft.CodeAnalysis;

    /// <summary>
    /// Parses the input with the C# parser, so C code is only highlighted as far as it reads as C#
    /// tokens.
    /// </summary>
    class CFormatter : CodeFormatter
    {


        /// <summary>
        /// Returns a new builder rather than the one FormatNow filled, so the caller gets the
        /// wrapped fragment.
        /// </summary>
        public override StringBuilder Format(string input, bool quotedIdentifiers, bool htmlBased)
        {
            StringBuilder _sb = FormatNow(input, quotedIdentifiers, htmlBased);


            // Wrapped in a div with class "divCCode" to tell it apart from the C# and CSS output.
            return new StringBuilder("<div class=\"divCCode\" ><code>" + _sb.ToString() + "</code></div>");
        }


        private StringBuilder FormatNow(string input, bool quotedIdentifiers, bool htmlBased)
        {


            // Roslyn parsing tolerates syntax errors, so malformed or non-C# input still gives a
            // tree and its text is still written out, mostly as plain text.
            var tree = CSharpSyntaxTree.ParseText(input);
            var model = CSharpCompilation.Create("CToHtmlSyntaxHighlighterCompilation", syntaxTrees: new[] { tree }, references: new[] { MetadataReference.CreateFromFile(typeof(object).Assembly.Location) }).GetSemanticModel(tree);


            // A new walker is made on each call because its fields hold the callback for this run
            // only.
            var walker = new SyntaxWalkerEx();


            StringBuilder htmlBuilder = new StringBuilder();

            // The callback is called once per token or trivia item in source order, and each call
            // appends to htmlBuilder, so the order of calls is the order of the output.
            walker.DoVisit(tree.GetRoot(), model, (tk, text)
                =>
            {

                // rawText keeps the unencoded text for the Undefined branch. For example "a<b\t"
                // becomes "a&lt;b&nbsp;&nbsp;"; only "\r\n" pairs become "<br />", so a lone "\n"
                // passes through as a raw newline.
                string rawText = text;
                // As in the C# formatter, span text is encoded before its replacements, so line
                // breaks and tabs inside spans show as real markup.
                text = HttpUtility.HtmlEncode(text).Replace("\r\n", "<br />").Replace("\t", "&nbsp;&nbsp;");
                // There is no default branch, but the cases below together with Undefined cover
                // all ten TokenType members, so no piece is dropped.
                switch (tk)
                {
                    // Text in this branch, such as whitespace and line-break trivia, is written
                    // without a span.
                    case TokenType.Undefined: htmlBuilder.Append(HttpUtility.HtmlEncode(rawText).Replace("\r\n", "<br />").Replace("\t", "&nbsp;&nbsp;")); break;
                    case TokenType.Keyword:
                    case TokenType.Identifier:
                    case TokenType.StringLiteral:
                    case TokenType.NumericalLiteral:
                    case TokenType.CharacterLiteral:
                    case TokenType.DisabledText:
                    case TokenType.Comment:
                    case TokenType.Region:
                    case TokenType.SyntaxToken:
                        // The CSS class is "C" plus the enum name, e.g. "CKeyword" or
                        // "CSyntaxToken".
                        htmlBuilder.Append("<span class=\"C" + tk + "\">" + text + "</span>"); break;
                    
                        


                }



            });


            // Holds only the spans and plain text; the div and code wrapper is added by Format.
            return htmlBuilder;
        }

        public override string[] GetTokens()
        {
            // Returns every Roslyn C# SyntaxKind name, not the TokenType names used in the
            // classes.
            string[] tokens = Enum.GetNames(typeof(SyntaxKind));
            return tokens;
        }
        /// <summary>
        /// These names end up in CSS class names through "C" + tk, so NumericalLiteral becomes
        /// "CNumericalLiteral". Unlike the C# formatter's enum, this one has NumericalLiteral and
        /// SyntaxToken.
        /// </summary>
        enum TokenType
        {


            Undefined, Keyword, Identifier, StringLiteral, NumericalLiteral, CharacterLiteral, DisabledText, Comment, Region,SyntaxToken

        }

        class SyntaxWalkerEx
            : Microsoft.CodeAnalysis.CSharp.CSharpSyntaxWalker
        {

            SemanticModel semanticModel;
            Action<TokenType, string> writeDelegate;
            /// <summary>
            /// The callback and model must be stored before Visit, since VisitToken and VisitTrivia
            /// call the callback through the field.
            /// </summary>
            internal void DoVisit(SyntaxNode node, SemanticModel semanticModel, Action<TokenType, string> writeDelegate)
            {
                this.semanticModel = semanticModel;
                this.writeDelegate = writeDelegate;
                Visit(node);

            }

            StringBuilder sb = new StringBuilder();
            /// <summary>
            /// For "int x;" the callback gets Keyword "int", Undefined " " (trailing whitespace
            /// trivia of "int"), Identifier "x" and SyntaxToken ";". Leading trivia, the token,
            /// then trailing trivia keeps source order.
            /// </summary>
            public override void VisitToken(SyntaxToken token)
            {
                // Calls VisitTrivia for each leading trivia item, such as indentation or a comment
                // before the token.
                base.VisitLeadingTrivia(token);
                bool bProcessed = false;

                // Unlike the C# formatter, "var" gets no special case here.
                if (SyntaxFacts.IsKeywordKind(token.Kind()))
                {
                    // token.ToString() is the token text without its trivia, so trivia written by
                    // VisitLeadingTrivia and VisitTrailingTrivia is not written twice.
                    writeDelegate.Invoke(TokenType.Keyword, token.ToString());
                    bProcessed = true;
                }


                else
                {

                    sb.Append(token.Kind() + " : " + token.ValueText + " : " + token.ToFullString() + Environment.NewLine);


                    // Only non-keyword tokens get here; literals are matched by kind before the
                    // name-based test in the default branch.
                    switch (token.Kind())
                    {
                        case SyntaxKind.StringLiteralToken:
                            writeDelegate.Invoke(TokenType.StringLiteral, token.ToString());
                            bProcessed = true;

                            break;
                        case SyntaxKind.NumericLiteralToken:
                            writeDelegate.Invoke(TokenType.NumericalLiteral, token.ToString());
                            bProcessed = true;
                            break;
                        case SyntaxKind.CharacterLiteralToken:
                            writeDelegate.Invoke(TokenType.CharacterLiteral, token.ToString());
                            bProcessed = true;
                            break;
                        
                        // "*" is coloured as a keyword, which marks pointer and dereference
                        // syntax.
                        case SyntaxKind.AsteriskToken:
                            writeDelegate.Invoke(TokenType.Keyword, token.ToString());
                            bProcessed = true;
                            break;

                        case SyntaxKind.IdentifierToken:
                            // Every identifier is coloured without semantic lookup, so the model
                            // built in FormatNow is never consulted.
                            writeDelegate.Invoke(TokenType.Identifier, token.ToString());
                            bProcessed = true;
                            break;

                        // The kind name is lower-cased before the suffix test, e.g. SemicolonToken
                        // becomes "semicolontoken", so ";" gets the class "CSyntaxToken".
                        // EndOfFileToken also ends in "token" and has no text, so it yields an
                        // empty span at the end of the output.
                        default:
                            // The default branch sets bProcessed as well, so
                            // HandleSpecialCaseIdentifiers below is never reached from this
                            // method.
                            if (token.Kind().ToString().ToLower().EndsWith("token"))
                                writeDelegate.Invoke(TokenType.SyntaxToken, token.ToString());
                            else
                                writeDelegate.Invoke(TokenType.Undefined, token.ToString());
                            bProcessed = true;
                            break;

                    }
                }


                if (!bProcessed)
                    HandleSpecialCaseIdentifiers(token);



                // Trailing trivia, usually whitespace up to and including the line break, is
                // written after the token so the layout stays as in the input.
                base.VisitTrailingTrivia(token);
            }
            private void HandleSpecialCaseIdentifiers(SyntaxToken token)
            {
                switch (token.Kind())
                {
                    case SyntaxKind.IdentifierToken:

                        // Each condition picks out a position where a type name usually stands, by
                        // checking the kinds of the token's parent and grandparent. In
                        // "Console.WriteLine(x)", "Console" has no dot before it and starts
                        // upper-case, so it counts as a type, while "WriteLine" follows a dot and
                        // falls to Undefined.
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

                            // return skips the break below; either way the token is written
                            // exactly once.
                            writeDelegate.Invoke(TokenType.Identifier, token.ToString());
                            return;
                        }
                        else
                        {
                            writeDelegate.Invoke(TokenType.Undefined, token.ToString());
                        }
                        break;
                    default:
                        writeDelegate.Invoke(TokenType.Undefined, token.ToString());
                        break;
                }
            }
            /// <summary>
            /// Classifies trivia the same way as the C# formatter.
            /// </summary>
            public override void VisitTrivia(SyntaxTrivia trivia)
            {

                // ToFullString gives the whole text of the trivia item, so a "#region Name"
                // directive is written as one piece, including its line break.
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
                // With Trivia depth the base walker does not step into structured trivia, so the
                // tokens inside a directive are not visited again after its full text was written.
                base.VisitTrivia(trivia);
            }
            /// <summary>
            /// This depth makes the base walker call VisitToken for each token, which this class
            /// needs to see every token.
            /// </summary>
            public SyntaxWalkerEx() : base(SyntaxWalkerDepth.Trivia) { }
        }
    }
}
