/*
 * Declares one generation method for each eRecurrencePatternType value. Each method takes the
 * subset collection to fill, the recurrence, and a start and end date, so a caller can pick the
 * method by pattern type.
 */
using System;
using System.Linq;

namespace DevComponents.WpfSchedule.Model
{
    /// <summary>
    /// Provdes a common interface for all active recurrence generators,
    /// derived from the base recurrence generator.
    /// </summary>
    internal interface IRecurrenceGenerator
    {
        void GenerateDailyRecurrence(AppointmentSubsetCollection subsetCollection,
            AppointmentRecurrence recurrence, DateTime startDate, DateTime endDate);
        void GenerateWeeklyRecurrence(AppointmentSubsetCollection subsetCollection,
            AppointmentRecurrence recurrence, DateTime startDate, DateTime endDate);
        void GenerateMonthlyRecurrence(AppointmentSubsetCollection subsetCollection,
            AppointmentRecurrence recurrence, DateTime startDate, DateTime endDate);
        void GenerateYearlyRecurrence(AppointmentSubsetCollection subsetCollection,
            AppointmentRecurrence recurrence, DateTime startDate, DateTime endDate);
    }
}
