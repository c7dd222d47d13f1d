/*
 * Character code pages keyed by consecutive codes 0 through 33: national character sets first,
 * then DOS pages, Windows pages, four more DOS pages and UTF8 last.
 */
namespace DallaTix
{
    /// <summary>
    /// The code is the position in this list, not the number in the name: DOS437 is 9 and
    /// Windows1252 is 23.
    /// </summary>
    enum CodePage
    {
        USA                     = 0,
        British                 = 1,
        German                  = 2,
        French                  = 3,
        Danish                  = 4,
        Italian                 = 5,
        Spanish                 = 6,
        Swedish                 = 7,
        Swiss                   = 8,
        DOS437                  = 9,
        DOS850                  = 10,
        DOS852                  = 11,
        DOS860                  = 12,
        DOS863                  = 13,
        DOS865                  = 14,
        DOS857                  = 15,
        DOS861                  = 16,
        DOS862                  = 17,
        DOS855                  = 18,
        DOS866                  = 19,
        DOS737                  = 20,
        DOS851                  = 21,
        DOS869                  = 22,
        Windows1252             = 23,
        Windows1250             = 24,
        Windows1251             = 25,
        Windows1253             = 26,
        Windows1254             = 27,
        Windows1255             = 28,
        DOS936                  = 29,
        DOS950                  = 30,
        DOS949                  = 31,
        DOS932                  = 32,
        UTF8                    = 33
    }
}
