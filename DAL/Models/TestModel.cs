using System;
using System.Collections.Generic;

namespace DAL.Models
{
    public class TestModel
    {
        public Guid PropertyID { get; set; }
        public List<TestAssessment> TestASsessment { get; set; }
    }

    public class TestAssessment
    {
        public Guid ASsessmentID { get; set; }
        public DateTime? DateofInspection { get; set; }
    }
}
