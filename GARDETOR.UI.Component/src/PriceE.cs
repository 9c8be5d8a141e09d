/*
 * Enumerates named price fields. Each member takes a default int value counting from 0 in
 * declaration order, so date is 0 and open_int is 12.
 */
using GARDETOR.Controls;
using GARDETOR.Data.Financial;
using GARDETOR.UI.Component;
using GARDETOR.Systems;
namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Inserting or reordering members shifts every numeric value that follows.
    /// </summary>
    public enum PriceE
    {




        date,

        weekhi,

        weeklo,
        percoff_weekhilo,
        counter,
        last_val,
        open_val,
        high_val,
        low_val,
        change_val,
        change_perc,
        volume_val,
        open_int,


    }
}
