/// <summary>
/// Groups a return flag, next state, lexer and state-stack value.
/// </summary>
internal class   FsmContext
{
    public  bool      Return;
    public  int       NextState;
    public  Lexer     L;
    public  int       StateStack;
}
