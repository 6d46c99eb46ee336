/*
 * Holds a property ID with a list of its assessments' IDs and inspection dates, and the list is
 * null until assigned.
 */
using System;
using System.Collections.Generic;

namespace DAL.Models
{
    public class TestModel
    {
        public Guid PropertyID { get; set; }
        public List<TestAssessment> TestAssessments { get; set; }
    }

    public class TestAssessment
    {
        public Guid AssessmentID { get; set; }
        public DateTime? DateofInspection { get; set; }
    }
}
