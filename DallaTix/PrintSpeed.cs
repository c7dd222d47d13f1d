/*
 * Print speeds from 50 to 150 mm/s in 25 mm/s steps, coded 1 to 5.
 */
namespace DallaTix
{
    enum PrintSpeed
    {
        _50mmPerSec         = 1,
        _75mmPerSec         = 2,
        _100mmPerSec        = 3,
        _125mmPerSec        = 4,
        _150mmPerSec        = 5
    }
}
