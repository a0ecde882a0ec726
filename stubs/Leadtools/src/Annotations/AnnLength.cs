// Stand-in for the Leadtools imaging toolkit: AnnLength.
namespace Leadtools.Annotations
{
    public class AnnLength
    {
        public AnnLength() : this(0, AnnUnit.Pixel) { }
        public AnnLength(float value, AnnUnit unit) { Value = value; Unit = unit; }
        public float Value { get; set; }
        public AnnUnit Unit { get; set; }

        public void Convert(AnnUnitConverter converter, AnnUnit unit)
        {
            Value = (converter ?? new AnnUnitConverter()).Convert(Value, Unit, unit);
            Unit = unit;
        }

        public AnnLength Clone() { return new AnnLength(Value, Unit); }
    }
}
